<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Reseller.Regist" %>
<!DOCTYPE html>
<html>
<head>
    <title>DraviNex - Reseller registration</title>
    <script src="/Scripts/post.js"></script>
</head>
<body>
    <h2>Reseller registration</h2>
    <p>Resellers that register receive a reseller code. Purchases of the desktop edition made with the code are listed in the reseller portal.</p>
    <form action="/Ajax/Reseller/Regist.ashx" onsubmit="return postForm(this, 'registMessage')">
        <p>E-mail <input type="text" name="txtEmail" /></p>
        <p>Company name <input type="text" name="txtCompanyNO" /></p>
        <p><input type="submit" value="<%= Resources.WebText.Register %>" /></p>
        <p id="registMessage"></p>
    </form>
    <p>We send your password and a link that completes the registration to your e-mail address. <a href="/Reseller/Alliance.aspx">Sign in</a></p>
</body>
</html>
