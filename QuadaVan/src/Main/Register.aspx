<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.Register" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Resources.WebText.Register %></title></head>
<body style="font-family: <%= fontType %>; font-size: <%= regfsize %>;">
    <form id="form1" runat="server">
        <h2><%= Resources.WebText.Register %></h2>
        <p><%= Error %></p>
        <p>Thank you for registering<%= IsPersonal ? " for personal accounts" : IsStandard ? " for standard accounting" : "" %>.
            We have sent you an e-mail with your password and the link that completes the registration.</p>
        <p><a href="/Main/Login.aspx"><%= Resources.WebText.Login %></a></p>
    </form>
</body>
</html>
