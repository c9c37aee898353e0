<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.SizeEdit" %>
<%@ Import Namespace="Zero.DatabaseProvider" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Linq" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="/Scripts/post.js"></script><script src="/Scripts/allocation.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="BillContent" runat="server">
    <% var mine = Session["TBillSizeEntry"] as List<TBillSizeEntry> ?? new List<TBillSizeEntry>(); %>
    <fieldset id="bill">
        <input type="hidden" name="IDBill" value="<%= Model.IDBill %>" />
        <p><%= Resources.InventoryText.SizeAllocationNo %> <input name="NO" value="<%= Model.NO %>" />
            Date <input name="Date" id="Date" value="<%= Model.Date.ToShortDateString() %>" />
            <a href="#" onclick="window.location = '?ID=<%= Model.IDBill %>&Date=' + encodeURIComponent(document.getElementById('Date').value); return false;">Show at this date</a></p>
        <table border="1">
            <tr><th>Item</th><th>Name</th><th>Qty</th><th>Size</th>
                <% foreach (var c in Model.Sizes) { %><th colspan="2"><%= c.FName %> (to date / this bill)</th><% } %><th></th></tr>
            <% foreach (var inv in Model.Inventories) { %>
            <tr><td><%= inv.NO %></td><td><%= inv.Name %></td><td id="q_<%= inv.IDInv %>"><%= inv.TotalQty.ToString("0.##") %></td>
                <td><select name="txt_<%= inv.IDInv %>"><% foreach (var c in Model.Sizes) { %><option value="<%= c.FIDSize %>"<%= c.FIDSize == inv.IDSize ? " selected" : "" %>><%= c.FName %></option><% } %></select></td>
                <% foreach (var c in Model.Sizes) { %>
                <td id="t_<%= inv.IDInv %>_<%= c.FIDSize %>"><%= Model.BillEntries.Where(e => e.FIDInv == inv.IDInv && e.FIDSize == c.FIDSize).Select(e => e.FQty.ToString("0.##")).FirstOrDefault() %></td>
                <td><input size="5" data-inv="<%= inv.IDInv %>" data-id="<%= c.FIDSize %>" value="<%= mine.Where(e => e.FIDInv == inv.IDInv && e.FIDSize == c.FIDSize).Select(e => (e.FQty * e.FInOut).ToString("0.##")).FirstOrDefault() %>" /></td>
                <% } %>
                <td><button type="button" onclick="saveQty('/Ajax/DoBill/SaveInoutQtySize.ashx', <%= inv.IDInv %>, <%= Model.IDBill %>, 'message')">Set quantities</button></td></tr>
            <% } %>
        </table>
        <p><button type="button" onclick="saveBill('/Ajax/DoBill/SaveSizeBill.ashx', 'bill', 'message', '/Bill/AllList.aspx?type=Size')">Save</button>
            <a href="/Bill/AllList.aspx?type=Size">List</a></p>
        <p id="message"></p>
    </fieldset>
</asp:Content>
