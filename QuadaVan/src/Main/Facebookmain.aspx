<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.FacebookMain" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title></head>
<body style="font-family: <%= fontType %>; font-size: <%= fsize %>;">
    <p><% if (Model != null) { %>CPA: <%= Model.FName %> | <% } %><% if (Data != null) { %>Reseller: <%= Data.FName %> | <% } %><a href="/Main/Login.aspx">Sign in</a></p>
    <p><%= MainType %></p>
    <h3>Facebook users (<%= FacebookUsersCount %>)</h3>
    <ul><% if (FacebookUsers != null) { foreach (var user in FacebookUsers) { %><li><%= user.FLastName %></li><% } } %></ul>
    <p><%= userLink %></p>
</body>
</html>
