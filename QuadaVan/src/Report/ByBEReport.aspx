<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.ByBEReport" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <h2><%= Model.Company.Name %></h2>
    <h3><%= Model.Title %> <%= Model.from == DateTime.MinValue ? "" : Model.from.ToString("yyyy-MM-dd") %> - <%= Model.To == DateTime.MaxValue ? "" : Model.To.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>), cost: <%= Model.CostRule %></h3>
    <table border="1">
        <tr><th><%= Model.BEName %></th><th>Item</th><th>Date</th><th><%= Model.BillName %></th><th>Account</th><th>Quantity</th><th>Price</th><th>Amount</th><th>Cost</th><th>Gross profit</th></tr>
        <% decimal amount = 0, costs = 0;
           foreach (var e in Model.Entries) { decimal cost = Model.CostRule == "FIFO" ? e.CostFIFO : Model.CostRule == "LIFO" ? e.CostLIFO : e.Cost; amount += e.Amount; costs += cost; %>
        <tr><td><%= e.BENO %> <%= e.BEName %></td><td><%= e.InvNo %> <%= e.InvName %></td><td><%= e.Date.ToString("yyyy-MM-dd") %></td><td><%= e.BillNO %></td><td><%= e.AccountNo %> <%= e.AccountName %></td>
            <td align="right"><%= e.Qty.ToString("N2") %></td><td align="right"><%= e.Price.ToString("N2") %></td><td align="right"><%= e.Amount.ToString("N2") %></td><td align="right"><%= cost.ToString("N2") %></td><td align="right"><%= (e.Amount - cost).ToString("N2") %></td></tr>
        <% } %>
        <tr><td colspan="7"><b>Total</b></td><td align="right"><b><%= amount.ToString("N2") %></b></td><td align="right"><b><%= costs.ToString("N2") %></b></td><td align="right"><b><%= (amount - costs).ToString("N2") %></b></td></tr>
    </table>
</body>
</html>
