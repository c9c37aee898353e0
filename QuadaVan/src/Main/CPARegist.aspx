<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.CPARegist" %>
<!DOCTYPE html>
<html>
<head>
    <title>DraviNex - <%= Resources.WebText.CPAProfessionalsRegistration %></title>
    <script src="/Scripts/post.js"></script>
</head>
<body>
    <h2><%= Resources.WebText.CPAProfessionalsRegistration %></h2>
    <p>Accounting firms that register receive a CPA code. Buyers of the desktop edition who give the code get a discount, and the firm sees their purchases and its commission.</p>
    <form action="/Ajax/CPA/Regist.ashx" onsubmit="return postForm(this, 'registMessage')">
        <p>E-mail <input type="text" name="txtEmail" /></p>
        <p>Firm name <input type="text" name="txtCompanyNO" /></p>
        <p><input type="submit" value="<%= Resources.WebText.Register %>" /></p>
        <p id="registMessage"></p>
    </form>
    <p>We send your password and a link that completes the registration to your e-mail address. <a href="/Main/cpa.aspx">Sign in</a></p>
</body>
</html>
