<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.AccessRights" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Access rights</title><script src="/Scripts/post.js"></script></head>
<body style="font-family: <%= fontType %>; font-size: <%= fsize %>;">
    <p><a href="<%= IndexURL %>">Home</a> | <a href="/Base/UserList.aspx">Users</a></p>
    <h2>Access rights of <%= Model.user == null ? "" : Model.user.NO + " " + Model.user.FristName + " " + Model.user.LastName %></h2>
    <table border="1">
        <tr><th>Object</th><th>Operation</th><th>Allowed</th></tr>
        <% foreach (var right in Model.AccessRights ?? new System.Collections.Generic.List<Zero.Core.Model.AccessRight>()) { %>
        <tr><td><%= right.ObjectNO %></td><td><%= right.Operate %></td><td><%= right.IsAccessRight == 1 ? "Yes" : "No" %></td></tr>
        <% } %>
    </table>
    <form action="/Ajax/Base/SaveAccessRight.ashx" onsubmit="return postForm(this, 'message')">
        <input type="hidden" name="idUser" value="<%= Model.user == null ? 0 : Model.user.IDUser %>" />
        <p>Object <select name="ObjectNO"><option>Account</option><option>Inventory</option><option>Bal</option></select>
            Operation <select name="Operate"><option>All</option><option>View</option><option>Delete</option></select>
            Allowed <select name="IsAccessRight"><option value="1">Yes</option><option value="0">No</option></select>
            <input type="submit" value="Save" /></p>
        <p id="message"></p>
    </form>
</body>
</html>
