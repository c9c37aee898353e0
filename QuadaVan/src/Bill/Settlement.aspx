<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.Settlement" %>
<%@ Import Namespace="System.Linq" %>
<asp:Content ContentPlaceHolderID="BillContent" runat="server">
<% string listType = Model.BusinessType == "recpt" ? "Rec" : Model.BusinessType == "pay" ? "Pay" : "PayExp"; %>
<script src="/Scripts/post.js"></script><script src="/Scripts/bill.js"></script>
<p>
    <a href="/Bill/List.aspx?type=<%= listType %>">List</a> | <a href="/Bill/Settlement.aspx?type=<%= Model.BusinessType %>">New</a>
    <% if (Model.IDBill > 0) { %>| <a href="#" onclick="return postFields('/Ajax/DoBill/DeleteBillAll.ashx', 'type=<%= listType %>&amp;id=<%= Model.IDBill %>', 'billMessage')">Delete</a><% } %>
</p>
<fieldset id="billHead" action="/Ajax/DoBill/SaveSettle.ashx">
    <input type="hidden" name="type" value="<%= Model.BusinessType %>" /><input type="hidden" name="IDBill" value="<%= Model.IDBill %>" />
    <%= Model.BELabel %> (id) <input type="text" name="IDBE" value="<%= Model.IDBE > 0 ? Model.IDBE.ToString() : "" %>" size="5" />
    <input type="button" value="Open bills" onclick="window.location = '?type=<%= Model.BusinessType %>&amp;IDBE=' + this.parentNode.elements.IDBE.value" /> <%= Model.BEName %>
    <br />No. <input type="text" name="NO" value="<%= Model.NO %>" />
    Date <input type="date" name="Date" value="<%= Model.Date.ToString("yyyy-MM-dd") %>" min="<%= Model.BillStartDate.ToString("yyyy-MM-dd") %>" max="<%= Model.BillEndDate.ToString("yyyy-MM-dd") %>" />
    Account <select name="IDAcctSettle" data-list="<%= HttpUtility.HtmlAttributeEncode(Model.AccountDropDownList) %>" data-value="<%= Model.IDCash %>"></select>
    Currency <input type="text" name="cur" value="<%= Model.Currency %>" size="4" /> Rate <input type="text" name="rate" value="<%= Model.Rate %>" size="6" />
    Description <input type="text" name="Desc" value="<%= HttpUtility.HtmlAttributeEncode(Model.Desc) %>" />
    <table border="1">
        <tr><th>Bill</th><th>Date</th><th>Amount</th><th>Settled</th><th>Open</th><th>Settle now</th><th>Items to take back (quantity)</th></tr>
        <% foreach (var bill in OpenBills) { %>
        <tr>
            <td><%= bill.NoBill %></td><td><%= bill.Date.ToString("yyyy-MM-dd") %></td><td><%= bill.CurAmount + bill.TaxAmount %></td>
            <td><%= bill.SettleAmount + bill.PayAmount %></td><td><%= bill.CurAmount + bill.TaxAmount - bill.SettleAmount - bill.PayAmount %></td>
            <td><input type="text" name="pay_<%= bill.IDBill %>" value="<%= Paid.ContainsKey(bill.IDBill) ? Paid[bill.IDBill].ToString() : "" %>" size="8" /></td>
            <td><% foreach (var item in Returnable[bill.IDBill]) { decimal back = Returned.ContainsKey(item.IDBillEntryInv) ? Returned[item.IDBillEntryInv] : 0; if (item.Qty + back <= 0) { continue; } %>
                item <%= item.IDInv %>: <%= item.Qty + back %> at <%= item.Price %> <input type="text" name="ret_<%= item.IDBillEntryInv %>" value="<%= back > 0 ? back.ToString() : "" %>" size="4" /><br /><% } %></td>
        </tr>
        <% } %>
    </table>
    <input type="button" value="Save" onclick="return billSave()" />
</fieldset>
<p id="billMessage"></p>
<script>billOptions();</script>
</asp:Content>
