<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.cpa" %>
<!DOCTYPE html>
<html>
<head>
    <title>DraviNex - CPA sign-in</title>
    <script src="/Scripts/post.js"></script>
</head>
<body>
    <h2>CPA sign-in</h2>
    <p>Accounting firms in the <a href="/Main/cpa_alliance.aspx"><%= Resources.WebText.CPAAlliance %></a> sign in here to follow the purchases they referred.</p>
    <form action="/Ajax/CPA/Login.ashx" onsubmit="return postForm(this, 'loginMessage')">
        <p>E-mail <input type="text" name="txtEmail" /></p>
        <p>Password <input type="password" name="txtPassword" /></p>
        <p><input type="submit" value="<%= Resources.WebText.Login %>" /></p>
        <p id="loginMessage"></p>
    </form>
    <h2>Forgot your password?</h2>
    <form action="/Ajax/CPA/Forget.ashx" onsubmit="return postForm(this, 'forgetMessage')">
        <p>E-mail <input type="text" name="txtUser" /> <input type="submit" value="Send" /></p>
        <p id="forgetMessage"></p>
    </form>
    <p><a href="/Main/CPARegist.aspx">Register</a> | <a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
