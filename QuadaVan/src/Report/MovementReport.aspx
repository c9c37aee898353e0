<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.MovementReport" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <h2><%= Model.Company.Name %></h2>
    <h3><%= Model.Title %> <%= Model.from == DateTime.MinValue ? "" : Model.from.ToString("yyyy-MM-dd") %> - <%= Model.To == DateTime.MaxValue ? "" : Model.To.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <table border="1">
        <tr><th><%= Model.BEName %></th><th>Date</th><th>Type</th><th>No.</th><th>Description</th><th>Debit</th><th>Credit</th><th>Balance</th></tr>
        <% decimal balance = 0; long be = 0; foreach (var e in Entries) { if (e.BEID != be) { be = e.BEID; balance = 0; } balance += e.Amount * e.DC; %>
        <tr><td><%= e.BENO %> <%= e.BEName %></td><td><%= e.Date.ToString("yyyy-MM-dd") %></td><td><%= e.BillType %></td><td><%= e.BillNO %></td><td><%= e.Desc %></td>
            <td align="right"><%= e.DC == 1 ? e.Amount.ToString("N2") : "" %></td><td align="right"><%= e.DC == -1 ? e.Amount.ToString("N2") : "" %></td><td align="right"><%= balance.ToString("N2") %></td></tr>
        <% } %>
    </table>
</body>
</html>
