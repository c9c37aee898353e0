<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.GL" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - General ledger</title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3>General ledger <%= Model.DateFrom.ToString("yyyy-MM-dd") %> - <%= Model.DateTo.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <table border="1">
        <tr><th>Date</th><th>No.</th><th>Description</th><th>Debit</th><th>Credit</th><th>Balance</th></tr>
        <% decimal balance = 0; foreach (var row in Model.list) { if (row.RowType == "Nature") { %>
        <tr><td colspan="6"><b><%= row.Title %></b></td></tr>
        <% } else if (row.RowType == "DataRow") { balance += row.Amount * row.DC; %>
        <tr><td><%= row.Date.ToString("yyyy-MM-dd") %></td><td><%= row.NO %></td><td><%= row.Desc %></td>
            <td align="right"><%= row.DC == 1 ? row.Amount.ToString("N2") : "" %></td><td align="right"><%= row.DC == -1 ? row.Amount.ToString("N2") : "" %></td><td align="right"><%= Zero.Core.Infrastructure.Common.FormatAmountReport(balance) %></td></tr>
        <% } else { balance = row.Amount; %>
        <tr><td><%= row.Date.ToString("yyyy-MM-dd") %></td><td colspan="4"><%= row.RowType == "NoNature" ? "Balance brought forward" : "Balance carried forward" %></td><td align="right"><%= Zero.Core.Infrastructure.Common.FormatAmountReport(row.Amount) %></td></tr>
        <% } } %>
    </table>
</body>
</html>
