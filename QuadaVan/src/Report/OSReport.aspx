<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.OSReport" %>
<%@ Import Namespace="System.Linq" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <h2><%= Model.Company.Name %></h2>
    <h3><%= Model.Title %> <%= Model.from == DateTime.MinValue ? "" : Model.from.ToString("yyyy-MM-dd") %> - <%= Model.To == DateTime.MaxValue ? "" : Model.To.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <table border="1">
        <tr><th><%= Model.BEName %></th><th><%= Model.OrderName %></th><th>Date</th><th>Item</th><th>Ordered</th><th>Price</th><th><%= Model.BillName %></th><th>Delivered</th><th>Outstanding</th></tr>
        <% foreach (var e in Model.Entries) { decimal done = e.Bills == null ? 0 : e.Bills.Sum(b => b.Qty); %>
        <tr><td><%= e.BENO %> <%= e.BEName %></td><td><%= e.OrderNO %> (line <%= e.IDOrderEntryInv %>)</td><td><%= e.Date.ToString("yyyy-MM-dd") %></td><td><%= e.InvNo %> <%= e.InvName %></td><td align="right"><%= e.Qty.ToString("N2") %></td>
            <td align="right"><%= e.Price.ToString("N2") %></td><td><%= e.Bills == null ? "" : string.Join(", ", e.Bills.Select(b => b.BillNO)) %></td><td align="right"><%= done.ToString("N2") %></td><td align="right"><%= (e.Qty - done).ToString("N2") %></td></tr>
        <% } %>
    </table>
</body>
</html>
