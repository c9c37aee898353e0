<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.FacebookLogin" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title></head>
<body style="font-family: <%= fontType %>; font-size: <%= fsize %>;">
    <p><% if (Model != null) { %>CPA: <%= Model.FName %> | <% } %><% if (Data != null) { %>Reseller: <%= Data.FName %> | <% } %><a href="/Main/Login.aspx">Sign in</a></p>
    <p>Sign in with Facebook is not available here; please <a href="/Main/Login.aspx">sign in with your e-mail</a>.</p>
</body>
</html>
