<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.DownLoadInforPopUp" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Download</title></head>
<body>
    <h2>Download the desktop edition</h2>
    <ul>
        <li><a href="/Main/download.aspx?user=1&amp;Edition=P">Professional, 1 user</a></li>
        <li><a href="/Main/download.aspx?user=5&amp;Edition=P">Professional, 5 users</a></li>
        <li><a href="/Main/download.aspx?user=1&amp;Edition=S">Standard, 1 user</a></li>
        <li><a href="/Main/download.aspx?user=5&amp;Edition=S">Standard, 5 users</a></li>
        <li><a href="/Main/download.aspx?user=0">Personal</a></li>
    </ul>
    <p><a href="/Soft/Purchase.aspx">Buy</a> | <a href="/Soft/UserManual.aspx?Edition=P">User manual</a></p>
</body>
</html>
