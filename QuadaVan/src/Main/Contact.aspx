<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.Contact" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Resources.WebText.ContactUs %></title></head>
<body>
    <h2><%= Resources.WebText.ContactUs %></h2>
    <p>Questions about DraviNex: send us an <a href="/Base/Login.aspx"><%= Resources.WebText.Enquiry %></a>.</p>
    <p><a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
