<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zero.WebHelper.BasePage" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Users</title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <h2>Users</h2>
    <p id="allowed"></p>
    <table id="list" border="1"><tr><th></th><th>No.</th><th>First name</th><th>Last name</th><th>E-mail</th><th>Administrator</th><th>ID</th><th></th></tr></table>
    <form action="/Ajax/Base/SaveUser.ashx" onsubmit="return postForm(this, 'message')">
        <p>No. <input name="NO" /> First name <input name="FristName" /> Last name <input name="LastName" /></p>
        <p>E-mail <input name="Email" /> Password <input type="password" name="Password" /> <input type="submit" value="Add user" /></p>
        <p id="message"></p>
    </form>
    <script>
        loadGrid("list", "/Ajax/Base/Users.ashx", "", function (row) {
            return '<a href="/Base/AccessRights.aspx?id=' + row.cell[6] + '">Access rights</a> ' +
                '<a href="#" onclick="return postFields(\'/Ajax/Base/DeleteUser.asmx\', \'idUser=' + row.cell[6] + '\', \'message\')">Delete</a>';
        });
        var request = new XMLHttpRequest();
        request.open("GET", "/Ajax/SubscribeHandle/GetUserAccount.asmx");
        request.onload = function () {
            document.getElementById("allowed").innerHTML = "Additional users your subscription allows: " + JSON.parse(request.responseText).message.Value;
        };
        request.send();
    </script>
</body>
</html>
