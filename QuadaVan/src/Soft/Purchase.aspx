<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.Purchase" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Buy the desktop edition</title></head>
<body>
    <h2>Buy the desktop edition</h2>
    <ul>
        <li><a href="/Soft/Purchase_Software.aspx?Edition=P&amp;user=1">Professional, 1 user</a></li>
        <li><a href="/Soft/Purchase_Software.aspx?Edition=P&amp;user=5">Professional, 5 users</a></li>
        <li><a href="/Soft/Purchase_Software.aspx?Edition=S&amp;user=1">Standard, 1 user</a></li>
        <li><a href="/Soft/Purchase_Software.aspx?Edition=S&amp;user=5">Standard, 5 users</a></li>
    </ul>
    <p><a href="/Main/DownLoadInforPopUp.aspx">Download</a> | <a href="/Soft/NewActive.aspx">Activate</a></p>
</body>
</html>
