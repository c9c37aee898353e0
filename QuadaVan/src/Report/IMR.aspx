<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.IMR" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3><%= Model.Title %> <%= Model.DateFrom.ToString("yyyy-MM-dd") %> - <%= Model.DateTo.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <table border="1">
        <tr><th>Location</th><th>Category</th><th>Item</th><th>Unit</th><th>In quantity</th><th>In price</th><th>In amount</th><th>Out quantity</th><th>Out price</th><th>Out amount</th><th>Net quantity</th><th>Net price</th><th>Net amount</th></tr>
        <% foreach (var i in Model.data) { %>
        <tr><td><%= i.location %></td><td><%= i.category %></td><td><%= i.itemCode %> <%= i.itemDesc %></td><td><%= i.itemUnit %></td>
            <td align="right"><%= i.inQt.ToString("N2") %></td><td align="right"><%= i.inPrice.ToString("N2") %></td><td align="right"><%= i.inAmount.ToString("N2") %></td>
            <td align="right"><%= i.outQt.ToString("N2") %></td><td align="right"><%= i.outPrice.ToString("N2") %></td><td align="right"><%= i.outAmount.ToString("N2") %></td>
            <td align="right"><%= i.difQt.ToString("N2") %></td><td align="right"><%= i.difPrice.ToString("N2") %></td><td align="right"><%= i.difAmout.ToString("N2") %></td></tr>
        <% } %>
    </table>
</body>
</html>
