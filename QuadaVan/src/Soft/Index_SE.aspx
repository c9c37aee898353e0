<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.Index_SE" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title><script src="/Scripts/post.js"></script></head>
<body style="font-family: <%= fontType %>; font-size: <%= fsize %>;">
    <p>
        <%= Session[Zero.Core.Infrastructure.SessionName.CompanyName] %> |
        <%= Session[Zero.Core.Infrastructure.SessionName.Email] %> |
        <a href="<%= IndexURL %>">Home</a> |
        <a href="/Main/Logout.aspx">Sign out</a>
    </p>
    <form id="form1" runat="server">
        <% if (!hasCurrency) { %><p>Please set the system currency.</p><% } %>
        <% if (ShowTax) { %><p>Sales tax rates by province apply to this country.</p><% } %>
        <h3>Subscriptions</h3>
        <ul>
            <li>Sales Analysis Reports: <%= salesEnd %></li>
            <li>Purchases Analysis Reports: <%= purEnd %></li>
            <li>Various Analysis Reports: <%= variousEnd %></li>
        </ul>
        <p><%= ReportZone %></p>
        <p><%= UserZone %></p>
        <!-- #include virtual="/Shared/Menu.inc" -->
        <% if (FacebookUsersCount > 0) { %>
        <h3>Facebook users</h3>
        <ul><% foreach (var user in FacebookUsers) { %><li><%= user.FLastName %></li><% } %></ul>
        <p><%= userLink %></p>
        <% } %>
    </form>
</body>
</html>
