<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.Donation" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Resources.WebText.Donation %></title></head>
<body>
    <h2><%= Resources.WebText.Donation %></h2>
    <p>DraviNex online is free to start. If it serves you well, you may support its development with a donation by PayPal
        to sales@quadavan.example.</p>
    <p><a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
