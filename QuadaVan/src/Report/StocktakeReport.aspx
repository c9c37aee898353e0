<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.StocktakeReport" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <h2><%= Model.Company.Name %></h2>
    <h3><%= Model.Title %> as at <%= Model.To == DateTime.MaxValue ? "" : Model.To.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>), cost: <%= Model.CostName %></h3>
    <p><a href="/Report/StocktakeReportExport.aspx<%= Server.HtmlEncode(Request.Url.Query) %>">Export (CSV)</a></p>
    <table border="1">
        <tr><th>Location</th><th>Category</th><th>Item</th><th>Quantity</th><th>Value</th></tr>
        <% decimal total = 0; foreach (var e in Model.Entries) { decimal value = Model.CostRule == "FIFO" ? e.CostFIFO : Model.CostRule == "LIFO" ? e.CostLIFO : e.Cost; total += value; %>
        <tr><td><%= e.Location %></td><td><%= e.Category %></td><td><%= e.InvNo %> <%= e.InvName %></td><td align="right"><%= e.Qty.ToString("N2") %></td><td align="right"><%= value.ToString("N2") %></td></tr>
        <% } %>
        <tr><td colspan="4"><b>Total</b></td><td align="right"><b><%= total.ToString("N2") %></b></td></tr>
    </table>
</body>
</html>
