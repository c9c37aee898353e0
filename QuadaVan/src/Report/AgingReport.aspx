<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.AgingReport" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <h2><%= Model.Company.Name %></h2>
    <h3><%= Model.Title %> as at <%= Model.To.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <p><a href="/Report/AgingReportExport.aspx<%= Server.HtmlEncode(ExportUrl) %>">Export (CSV)</a></p>
    <table border="1">
        <tr><th><%= Model.BEName %></th><th><%= Model.BillName %></th><th>Date</th><th>Due date</th><th>Outstanding</th><th>Not due</th><th>1-30 days</th><th>31-60 days</th><th>61-90 days</th><th>91-120 days</th><th>Over 120 days</th></tr>
        <% decimal[] totals = new decimal[7];
           foreach (var e in Model.Entries) { int days = e.RemainDay, column = days <= 0 ? 0 : days <= 30 ? 1 : days <= 60 ? 2 : days <= 90 ? 3 : days <= 120 ? 4 : 5;
               totals[0] += e.Amount; totals[column + 1] += e.Amount; %>
        <tr><td><%= e.BENO %> <%= e.BEName %></td><td><%= e.BillNO %></td><td><%= e.Date.ToString("yyyy-MM-dd") %></td><td><%= e.DueDate.ToString("yyyy-MM-dd") %></td><td align="right"><%= e.Amount.ToString("N2") %></td>
            <% for (int i = 0; i < 6; i++) { %><td align="right"><%= i == column ? e.Amount.ToString("N2") : "" %></td><% } %></tr>
        <% } %>
        <tr><td colspan="4"><b>Total</b></td><% foreach (decimal total in totals) { %><td align="right"><b><%= total.ToString("N2") %></b></td><% } %></tr>
    </table>
</body>
</html>
