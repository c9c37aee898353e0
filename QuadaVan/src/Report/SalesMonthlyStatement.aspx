<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.SalesMonthlyStatement" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <h2><%= Model.Company.Name %></h2>
    <h3><%= Model.Title %> as at <%= Model.To == DateTime.MaxValue ? "" : Model.To.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <% if (Model.BE != null) { %><p>To: <%= Model.BE.NO %> <%= Model.BE.Name %>, <%= Model.BE.CorrAddress %>, attn. <%= Model.BE.Contact %>, tel. <%= Model.BE.Tel %></p><% } %>
    <p><a href="/Report/MonthlyReportExport.aspx<%= Server.HtmlEncode(Request.Url.Query) %>">Export (CSV)</a></p>
    <table border="1">
        <tr><th>Date</th><th>Due date</th><th><%= Model.BillName %></th><th>Customer PO</th><th>Delivery note</th><th>Salesman</th><th>Description</th><th>Amount</th><th>Paid</th><th>Outstanding</th></tr>
        <% decimal total = 0; foreach (var e in Model.Entries) { decimal open = Math.Round((e.Amount - e.PayAmount) / Model.Rate, 2); total += open; %>
        <tr><td><%= e.Date.ToString("yyyy-MM-dd") %></td><td><%= e.Date.AddDays(e.Credit).ToString("yyyy-MM-dd") %></td><td><%= e.BillNO %></td><td><%= e.CustomerPONO %></td><td><%= e.DeliveryNoteNO %></td><td><%= e.Salesman %></td><td><%= e.Desc %></td>
            <td align="right"><%= Math.Round(e.Amount / Model.Rate, 2).ToString("N2") %></td><td align="right"><%= Math.Round(e.PayAmount / Model.Rate, 2).ToString("N2") %></td><td align="right"><%= open.ToString("N2") %></td></tr>
        <% } %>
        <tr><td colspan="9"><b>Outstanding total</b></td><td align="right"><b><%= total.ToString("N2") %></b></td></tr>
    </table>
</body>
</html>
