<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.Regist" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Resources.WebText.Register %></title><script src="/Scripts/post.js"></script></head>
<body>
    <h2>Create a company</h2>
    <form action="/Ajax/Soft/Regist.ashx" onsubmit="return postForm(this, 'registerMessage')">
        <input type="hidden" name="pwd" value="<%: password %>" />
        <p>
            <label><input type="radio" name="IsCom" value="f" checked="checked" /> Enterprise</label>
            <label><input type="radio" name="IsCom" value="s" /> Standard</label>
            <label><input type="radio" name="IsCom" value="p" /> Personal</label>
            <input type="hidden" name="cheCPAFirm" value="e" />
        </p>
        <p>E-mail of its administrator <input type="text" name="txtEmail" /></p>
        <p>Company <input type="text" name="txtCompanyNO" /></p>
        <p>Contact person <input type="text" name="txtContactPerson" /> Telephone <input type="text" name="txtContact" /></p>
        <p>Country <input type="text" name="ddlFlag" value="<%: Country %>" /></p>
        <p>Industry <input type="text" name="ddlIndustry" /> Other <input type="text" name="txtOtherIndus" /></p>
        <p>Currency <input type="text" name="cur" value="USD" size="4" /> <input type="text" name="curName" value="US Dollar" /></p>
        <p><input type="submit" value="<%= Resources.WebText.Register %>" /></p>
        <p id="registerMessage"></p>
    </form>
    <p><a href="/Soft/List.aspx">Companies</a></p>
</body>
</html>
