<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.PersonalItemEdit" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Account</title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <p><a href="/Base/AccountList.aspx">Chart of accounts</a></p>
    <h2><%= Model.FIDAcct > 0 ? "Edit account" : "Create account" %></h2>
    <!-- #include virtual="/Shared/AccountForm.inc" -->
    <h2>Account groups</h2>
    <table id="groups" border="1"><tr><th>Group</th><th></th></tr></table>
    <form id="group" action="/Ajax/Base/SaveGroup.ashx" onsubmit="return postForm(this, 'groupMessage')">
        <input type="hidden" name="ID" value="0" />
        <p>No. <input name="NO" /> Name <input name="Name" /> <input type="submit" value="Save group" /> <input type="reset" value="New" /></p>
        <p id="groupMessage"></p>
    </form>
    <script>
        var request = new XMLHttpRequest();
        request.open("GET", "/Ajax/Base/Groups.ashx");
        request.onload = function () {
            var list = JSON.parse(request.responseText);
            for (var i = 0; i < list.length; i++) {
                var tr = document.getElementById("groups").insertRow(-1);
                tr.insertCell(-1).innerHTML = list[i].label;
                tr.insertCell(-1).innerHTML = '<a href="#" onclick="return editGroup(' + list[i].id + ', \'' + list[i].NO + '\', \'' + list[i].value + '\')">Edit</a> ' +
                    '<a href="#" onclick="return postFields(\'/Ajax/Base/DeleteGroup.ashx\', \'ID=' + list[i].id + '\', \'groupMessage\')">Delete</a>';
            }
        };
        request.send();
        function editGroup(id, no, name) {
            var form = document.getElementById("group");
            form.elements["ID"].value = id;
            form.elements["NO"].value = no;
            form.elements["Name"].value = name;
            return false;
        }
    </script>
</body>
</html>
