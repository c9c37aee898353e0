<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.CommonReport" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <h2><%= Model.Company.Name %></h2>
    <h3><%= Model.Title %> <%= Model.from == DateTime.MinValue ? "" : Model.from.ToString("yyyy-MM-dd") %> - <%= Model.To == DateTime.MaxValue ? "" : Model.To.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <table border="1">
        <tr><th><%= Model.BEName %></th><th>Group</th><th>Date</th><th>No.</th><th>Account</th><th>Currency</th><th>Rate</th><th>Amount</th></tr>
        <% decimal total = 0; foreach (var e in Model.Entries) { total += e.Amount; %>
        <tr><td><%= e.BENO %> <%= e.BEName %></td><td><%= e.BENOGroup %></td><td><%= e.Date.ToString("yyyy-MM-dd") %></td><td><%= e.BillNO %></td><td><%= e.AccountNo %> <%= e.AccountName %></td>
            <td><%= e.Cur %></td><td align="right"><%= e.Rate %></td><td align="right"><%= e.Amount.ToString("N2") %></td></tr>
        <% } %>
        <tr><td colspan="7"><b>Total</b></td><td align="right"><b><%= total.ToString("N2") %></b></td></tr>
    </table>
</body>
</html>
