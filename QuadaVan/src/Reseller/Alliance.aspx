<%@ Page Language="C#" AutoEventWireup="true" %>
<!DOCTYPE html>
<html>
<head>
    <title>DraviNex - Reseller sign-in</title>
    <script src="/Scripts/post.js"></script>
</head>
<body>
    <h2>Reseller sign-in</h2>
    <form action="/Ajax/Reseller/Login.ashx" onsubmit="return postForm(this, 'loginMessage')">
        <p>E-mail <input type="text" name="txtEmail" /></p>
        <p>Password <input type="password" name="txtPassword" /></p>
        <p><input type="submit" value="<%= Resources.WebText.Login %>" /></p>
        <p id="loginMessage"></p>
    </form>
    <h2>Forgot your password?</h2>
    <form action="/Ajax/Reseller/Forget.ashx" onsubmit="return postForm(this, 'forgetMessage')">
        <p>E-mail <input type="text" name="txtUser" /> <input type="submit" value="Send" /></p>
        <p id="forgetMessage"></p>
    </form>
    <p><a href="/Reseller/Regist.aspx">Register</a> | <a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
