<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.BalanceBE" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Opening balances</title><script src="/Scripts/grid.js"></script></head>
<body>
    <p><a href="?type=-1">Customers</a> | <a href="?type=1">Suppliers</a> | <a href="?type=2">Vendors</a> | <a href="/Base/BalanceInv.aspx">Opening stock</a></p>
    <h2>Opening balances of <%= type == -1 ? "customers" : type == 1 ? "suppliers" : "vendors" %></h2>
    <table border="1">
        <tr><th>No.</th><th>Name</th><th>Document</th><th>Date</th><th>Currency</th><th>Amount</th></tr>
        <% foreach (var bill in Bills) { %>
        <tr><td><%= bill.Value.FNO %></td><td><%= bill.Value.FName %></td><td><%= bill.Key.FNoBill %></td><td><%= bill.Key.FDate.ToString("dd/MM/yyyy") %></td><td><%= bill.Key.FCur %></td><td><%= bill.Key.FAmount %></td></tr>
        <% } %>
    </table>
    <h2>Opening balances of accounts</h2>
    <table id="accounts" border="1"><tr><th></th><th>Account</th><th>Amount</th><th>ID</th></tr></table>
    <script>loadGrid("accounts", "/Ajax/Base/AccountBalance.ashx", "");</script>
</body>
</html>
