<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.BillPage.OrderPrint" %>
<%@ Import Namespace="System.Linq" %>
<!DOCTYPE html>
<html>
<head><title><%= Model.Title %></title></head>
<body style="font-family: Arial; font-size: 12px;">
<!-- #include virtual="/Bill/PrintHead.inc" -->
<% var order = Model.bill; decimal tax = Math.Round(order.TaxAmount / order.Rate, 2); %>
<p><%= Model.Title %> No. <%= order.NoOrder %> | <%= Resources.WebText.Date %> <%= order.Date.ToString("yyyy-MM-dd") %></p>
<table border="1" cellspacing="0" cellpadding="3">
    <tr><th>Item</th><th>Description</th><th>Quantity</th><th>List price</th><th>Discount %</th><th>Price</th><th>Amount</th></tr>
    <% foreach (var item in order.InventoryEntries) { %>
    <tr><td><%= item.InvNO %> <%= item.InvName %></td><td><%= item.Desc %></td><td><%= item.Qty.ToString("0.##") %></td><td><%= item.DisAmount %></td><td><%= item.Discount.ToString("0.##") %></td><td><%= item.Price %></td><td><%= item.Amount %></td></tr>
    <% } %>
</table>
<p>Net <%= order.Amount %> <%= order.Cur %><br /><%= order.TaxRate.ToString("0.##") %>% <%= tax %><br />
    <b>Total <%= order.Amount + tax %> <%= order.Cur %></b></p>
<p><%= order.Desc %></p>
</body>
</html>
