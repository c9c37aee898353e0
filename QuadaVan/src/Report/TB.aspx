<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.GL" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Trial balance</title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3>Trial balance as at <%= Model.DateTo.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <table border="1">
        <tr><th>Account</th><th>Debit</th><th>Credit</th></tr>
        <% decimal debit = 0, credit = 0; foreach (var row in Model.list) { if (row.RowType == "NatureTotal" && row.Amount != 0) { if (row.Amount > 0) { debit += row.Amount; } else { credit -= row.Amount; } %>
        <tr><td><%= row.Title %></td><td align="right"><%= row.Amount > 0 ? row.Amount.ToString("N2") : "" %></td><td align="right"><%= row.Amount < 0 ? (-row.Amount).ToString("N2") : "" %></td></tr>
        <% } } %>
        <tr><td><b>Total</b></td><td align="right"><b><%= debit.ToString("N2") %></b></td><td align="right"><b><%= credit.ToString("N2") %></b></td></tr>
    </table>
</body>
</html>
