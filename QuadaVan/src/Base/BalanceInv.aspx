<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.BalanceInv" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Opening stock</title></head>
<body>
    <p><a href="/Base/BalanceBE.aspx?type=-1">Opening balances</a></p>
    <h2>Opening stock</h2>
    <table border="1">
        <tr><th>Item</th><th>Name</th><th>Document</th><th>Date</th><th>Quantity</th><th>Amount</th></tr>
        <% foreach (var entry in Entries) { %>
        <tr><td><%= entry.Value.FNO %></td><td><%= entry.Value.FName %></td><td><%= entry.Key.FNoBill %></td><td><%= entry.Key.FDate.ToString("dd/MM/yyyy") %></td><td><%= entry.Key.FQty %></td><td><%= entry.Key.FAmount %></td></tr>
        <% } %>
    </table>
</body>
</html>
