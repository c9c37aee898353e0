<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zero.WebHelper.BasePage" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Projects</title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <h2>Projects</h2>
    <table id="list" border="1"><tr><th></th><th>No.</th><th>Name</th><th>Budgeted revenue</th><th>Budgeted cost</th><th>Start</th><th>End</th><th>Description</th><th>ID</th><th></th></tr></table>
    <form id="project" action="/Ajax/Base/SaveProject.ashx" onsubmit="return postForm(this, 'message')">
        <input type="hidden" name="ID" value="0" />
        <p>No. <input name="NO" /> Name <input name="Name" /></p>
        <p>Budgeted revenue <input name="BudgetRevenue" /> Budgeted cost <input name="BudgetCost" /></p>
        <p>Start (dd/mm/yyyy) <input name="Start" /> End <input name="End" /></p>
        <p>Description <input name="Desc" size="60" /></p>
        <p><input type="submit" value="Save" /> <input type="reset" value="New" /></p>
        <p id="message"></p>
    </form>
    <script>
        var rows = {};
        loadGrid("list", "/Ajax/Base/Project.asmx", "", function (row) {
            rows[row.id] = row.cell;
            return '<a href="#" onclick="return edit(' + row.id + ')">Edit</a>';
        });
        function edit(id) {
            var names = ["", "NO", "Name", "BudgetRevenue", "BudgetCost", "Start", "End", "Desc", "ID"];
            for (var i = 1; i < names.length; i++) {
                document.getElementById("project").elements[names[i]].value = rows[id][i];
            }
            return false;
        }
    </script>
</body>
</html>
