<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zero.WebHelper.BasePage" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Salesmen and purchasers</title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <h2>Salesmen and purchasers</h2>
    <table id="list" border="1"><tr><th></th><th>No.</th><th>Name</th><th>ID</th><th></th></tr></table>
    <form id="employee" action="/Ajax/Base/SaveEmployee.ashx" onsubmit="return postForm(this, 'message')">
        <input type="hidden" name="ID" value="0" />
        <p>No. <input name="NO" /> Name <input name="Name" /></p>
        <p><input type="submit" value="Save" /> <input type="reset" value="New" /></p>
        <p id="message"></p>
    </form>
    <script>
        loadGrid("list", "/Ajax/Base/Employees.ashx", "", function (row) {
            return '<a href="#" onclick="return edit(' + row.cell[3] + ', \'' + row.cell[1] + '\', \'' + row.cell[2] + '\')">Edit</a> ' +
                '<a href="#" onclick="return postFields(\'/Ajax/Base/DeleteEmployee.ashx\', \'ID=' + row.cell[3] + '\', \'message\')">Delete</a>';
        });
        function edit(id, no, name) {
            var form = document.getElementById("employee");
            form.elements["ID"].value = id;
            form.elements["NO"].value = no;
            form.elements["Name"].value = name;
            return false;
        }
    </script>
</body>
</html>
