<%@ Page Language="C#" AutoEventWireup="true" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Resources.WebText.ForgetPassword %></title></head>
<body>
    <h2><%= Resources.WebText.ForgetPassword %></h2>
    <%= Resources.WebText.ThxForget %>
    <p>We have sent your password to your e-mail address. <a href="/Reseller/Alliance.aspx">Reseller sign-in</a></p>
    <p><a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
