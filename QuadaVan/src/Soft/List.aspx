<%@ Page Language="C#" AutoEventWireup="true" Inherits="System.Web.UI.Page" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Companies</title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <h2>Companies on this computer</h2>
    <table id="list" border="1"><tr><th></th><th>Company</th><th>E-mail</th><th>Telephone</th><th>Contact</th><th>Country</th><th>ID</th><th></th></tr></table>
    <p><a href="/Soft/LoginPersonal.aspx">Personal book</a></p>
    <form action="/Soft/Regist.aspx">
        <p>Administrator password <input type="password" name="pwd" id="pwd" /> <input type="submit" value="Create a company" /></p>
    </form>
    <form action="/Ajax/Base/SetSoftPassword.ashx" onsubmit="return postForm(this, 'message')">
        <p>Current administrator password <input type="password" name="pwd" /> New administrator password <input type="password" name="password" /> <input type="submit" value="Set" /></p>
    </form>
    <p><a href="#" onclick="return postFields('/Soft/Backup.aspx', '', 'message')">Back up the database</a></p>
    <p id="message"></p>
    <script>
        function list() {
            loadGrid("list", "/Ajax/Base/GetCompanyList.ashx", "", function (row) {
                return '<a href="/Soft/Login.aspx?IDAB=' + row.cell[6] + '">Sign in</a> <a href="#" onclick="return remove(' + row.cell[6] + ')">Delete</a>';
            });
        }
        // deletes a company after the administrator password check, then lists again
        function remove(id) {
            var request = new XMLHttpRequest();
            request.open("POST", "/Ajax/Soft/DeleteCompany.ashx?pwd=" + encodeURIComponent(document.getElementById("pwd").value));
            request.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            request.onload = function () {
                document.getElementById("message").innerHTML = JSON.parse(request.responseText).message.Value;
                list();
            };
            request.send("IDAB=" + id);
            return false;
        }
        list();
    </script>
</body>
</html>
