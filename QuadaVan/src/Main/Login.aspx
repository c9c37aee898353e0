<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.Login_with_software" %>
<!DOCTYPE html>
<html>
<head>
    <title>DraviNex - <%= Resources.WebText.Login %></title>
    <script src="/Scripts/post.js"></script>
</head>
<body>
    <p>
        <a href="#" onclick="return setLanguage(1)">English / 简体</a> |
        <a href="#" onclick="return setLanguage(2)">繁體</a>
    </p>
    <h2><%= Resources.WebText.Login %></h2>
    <form action="/Ajax/Main/Login.ashx" onsubmit="return postForm(this, 'loginMessage')">
        <p>E-mail <input type="text" name="txtEmail" /></p>
        <p>Password <input type="password" name="txtPassword" /></p>
        <p><label><input type="checkbox" name="Keep" value="yes" /> Keep me signed in</label></p>
        <p><input type="submit" value="<%= Resources.WebText.Login %>" /></p>
        <p id="loginMessage"></p>
    </form>
    <p>
        <a href="/Main/ValuedTrip.aspx">Try the demo company</a> |
        <a href="/Main/ValuedTrip.aspx?IsStandard=1">Standard demo</a> |
        <a href="/Main/ValuedTrip.aspx?IsPersonal=1">Personal demo</a>
    </p>

    <h2><%= Resources.WebText.Register %></h2>
    <form action="/Ajax/Main/Register.ashx" onsubmit="return postForm(this, 'registerMessage')">
        <p>
            <label><input type="radio" name="IsCom" value="f" checked="checked" /> Enterprise</label>
            <label><input type="radio" name="IsCom" value="s" /> Standard</label>
            <label><input type="radio" name="IsCom" value="p" /> Personal</label>
            <input type="hidden" name="cheCPAFirm" value="e" />
        </p>
        <p>E-mail <input type="text" name="txtEmail" /></p>
        <p>Company <input type="text" name="txtCompanyNO" /></p>
        <p>Contact person <input type="text" name="txtContactPerson" /></p>
        <p>Telephone <input type="text" name="txtContact" /></p>
        <p>Country <input type="text" name="ddlFlag" value="United States" /></p>
        <p>Industry <input type="text" name="ddlIndustry" /> Other <input type="text" name="txtOtherIndus" /></p>
        <p>Currency <input type="text" name="cur" value="USD" size="4" /> <input type="text" name="curName" value="US Dollar" /></p>
        <p><input type="submit" value="<%= Resources.WebText.Register %>" /></p>
        <p id="registerMessage"></p>
    </form>

    <h2>Forgot your password?</h2>
    <form action="/Ajax/Main/Forget.asmx" onsubmit="return postForm(this, 'forgetMessage')">
        <p>E-mail <input type="text" name="txtUser" /> <input type="submit" value="Send" /></p>
        <p id="forgetMessage"></p>
    </form>
    <p>
        <a href="/Main/newsupdate.aspx">News</a> | <a href="/Main/Order.aspx">How to order</a> | <a href="/Main/Contact.aspx">Contact us</a> |
        <a href="/Base/Login.aspx">Enquiry</a> | <a href="/Base/Donation.aspx">Donation</a> |
        <a href="/Main/cpa_alliance.aspx">CPA Alliance</a> (<a href="/Main/cpa.aspx">CPA sign-in</a>, <a href="/Main/CPARegist.aspx">register</a>) |
        <a href="/Reseller/Alliance.aspx">Reseller sign-in</a> (<a href="/Reseller/Regist.aspx">register</a>)
    </p>
    <script>
        function setLanguage(l) {
            var request = new XMLHttpRequest();
            request.open("GET", "/Ajax/Base/SetLanguage.ashx?l=" + l);
            request.onload = function () { window.location.reload(); };
            request.send();
            return false;
        }
    </script>
</body>
</html>
