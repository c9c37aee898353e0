<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.LocationDetail" %>
<asp:Content ContentPlaceHolderID="BillContent" runat="server">
    <table border="1">
        <tr><th>Date</th><th>No.</th><th>Location</th><th>Qty</th></tr>
        <% foreach (var entry in inventries) { %>
        <tr><td><%= entry.FDate.ToShortDateString() %></td><td><%= entry.FNoBill %></td><td><%= entry.FLocation %></td><td><%= (entry.FQty * entry.FInout).ToString("0.##") %></td></tr>
        <% } %>
    </table>
    <p><a href="javascript:history.back()">Back</a></p>
</asp:Content>
