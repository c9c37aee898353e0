<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.google" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - DraviNex for the clients of your accountant</title></head>
<body>
    <h2>DraviNex for the clients of your accountant</h2>
    <form id="baseForm" runat="server">
    <% if (Model != null) { %>
        <p><b><%= Model.FName %></b> recommends DraviNex. Give its <%= Resources.WebText.CPACode %> <b><%= Model.FNO %></b>
            when you purchase the desktop edition.</p>
    <% } else { %>
        <p>No CPA firm has this code.</p>
    <% } %>
        <asp:Button ID="btnBack" runat="server" Text="Back" OnClientClick="history.back(); return false;" />
    </form>
    <p><a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
