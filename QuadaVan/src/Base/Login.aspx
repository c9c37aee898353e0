<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.Enquiry" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Resources.WebText.Enquiry %></title></head>
<body>
    <h2><%= Resources.WebText.Enquiry %></h2>
    <form id="baseForm" runat="server">
    <% if (IsPostBack) { %>
        <p>Thank you. We have received your enquiry and will answer by e-mail.</p>
    <% } %>
        <p>Subject <asp:DropDownList ID="ddlsubject" runat="server">
            <asp:ListItem>General Enquiry</asp:ListItem>
            <asp:ListItem>Sales</asp:ListItem>
            <asp:ListItem>Technical Support</asp:ListItem>
            <asp:ListItem>CPA Alliance</asp:ListItem>
            <asp:ListItem>Reseller</asp:ListItem>
        </asp:DropDownList></p>
        <p>Name <input type="text" name="txtName" /> E-mail <input type="text" name="txtEmail" /></p>
        <p><textarea name="txtContent" rows="6" cols="60"></textarea></p>
        <p><asp:Button ID="btnOK" runat="server" Text="OK" OnClick="btnOK_Click" /></p>
    </form>
    <p><a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
