<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.PurchaseSuccess" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Thank you</title></head>
<body>
    <h2>Thank you for your purchase</h2>
    <p>DraviNex <%= Edition == "S" ? "Standard" : "Professional" %> edition for <%= count %> user(s).
        The serial number is mailed to you once PayPal has confirmed the payment.</p>
    <p><a href="/Main/download.aspx?user=<%= count %>&amp;Edition=<%= Edition %>">Download</a> |
        <a href="/Soft/NewActive.aspx">Activate</a></p>
</body>
</html>
