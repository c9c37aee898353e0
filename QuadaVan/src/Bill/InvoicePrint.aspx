<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.BillPage.InvoicePrint" %>
<%@ Import Namespace="System.Linq" %>
<!DOCTYPE html>
<html>
<head><title><%= Model.Title %></title></head>
<body style="font-family: Arial; font-size: 12px;">
<!-- #include virtual="/Bill/PrintHead.inc" -->
<% var bill = Model.bill; bool prices = Model.PrintType != "P" && Model.PrintType != "d";
   decimal subtotal = bill.AccountEntries.Sum(c => c.Amount), tax = Math.Round(bill.TaxAmount / bill.Rate, 2); %>
<p>
    <%= Resources.WebText.InvoiceNo %> <%= bill.NoBill %> | <%= Resources.WebText.Date %> <%= bill.Date.ToString("yyyy-MM-dd") %>
    <% if (Model.PrintType == "d") { %>| <%= Resources.WebText.DeliveryNoteNo %> <%= bill.DeliveryNO %><% } %>
    <% if (Model.PrintType == "P") { %>| <%= Resources.WebText.PackingListNo %> <%= bill.PackingListNO %><% } %>
    <% if (!string.IsNullOrEmpty(bill.BEOrderNO)) { %>| <%= Resources.WebText.CustomerPONo %> <%= bill.BEOrderNO %><% } %>
</p>
<table border="1" cellspacing="0" cellpadding="3">
    <tr><th>Item</th><th>Description</th><th>Quantity</th><% if (prices) { %><th>Unit price</th><th>Amount</th><% } %></tr>
    <% foreach (var line in bill.AccountEntries) { var items = bill.InventoryEntries.Where(c => c.AccountEntryID == line.EntryID).ToList(); %>
    <% foreach (var item in items) { %>
    <tr><td><%= item.InvNO %> <%= item.InvName %></td><td><%= item.Desc %></td><td><%= item.Qty.ToString("0.##") %></td><% if (prices) { %><td><%= item.Price %></td><td><%= item.Amount %></td><% } %></tr>
    <% } %>
    <% if (items.Count == 0 && prices) { %><tr><td></td><td><%= line.Desc %></td><td></td><td></td><td><%= line.Amount %></td></tr><% } %>
    <% } %>
</table>
<% if (prices) { %>
<p>Subtotal <%= subtotal %> <%= bill.Cur %><br /><%= bill.TaxRate.ToString("0.##") %>% <%= tax %><br /><b>Total <%= subtotal + tax %> <%= bill.Cur %></b></p>
<p><%= bill.Desc %></p>
<% } %>
</body>
</html>
