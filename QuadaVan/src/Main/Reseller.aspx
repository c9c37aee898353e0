<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.Reseller" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Reseller programme</title></head>
<body>
    <h2>Reseller programme</h2>
    <p>Signed in as <%= Model.FName %> (<%= Resources.InventoryText.ResellerCode %> <%= Model.FNO %>).</p>
    <p><a href="/Reseller/Index.aspx">Your reseller portal</a> | <a href="/Main/LogoutReseller.aspx">Sign out</a></p>
    <p><a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
