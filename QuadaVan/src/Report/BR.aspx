<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.BR" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Bank reconciliation</title></head>
<body>
    <h2>Bank reconciliation: <%= Model.title %> at <%= Date.ToString("yyyy-MM-dd") %></h2>
    <form method="post" action="/Report/BR.aspx?acct=<%= IDAcct %>&amp;date=<%= Date.ToString("yyyy-MM-dd") %>">
        <table border="1">
            <tr><th>Not on the statement</th><th>Type</th><th>No.</th><th>Date</th><th>Description</th><th>Other accounts</th><th>Amount</th></tr>
            <% for (int i = 0; i < Model.CommonItem.Count; i++) { var item = Model.CommonItem[i]; if (i < Entries.Count) { %>
            <tr><td><input type="checkbox" name="remind" value="<%= Entries[i].FIDBillEntryAccount %>"<%= Reminds.Contains(Entries[i].FIDBillEntryAccount) ? " checked=\"checked\"" : "" %> /></td>
                <td><%= item.BillType %></td><td><%= item.Name %></td><td><%= item.Date.ToString("yyyy-MM-dd") %></td><td><%= item.Desc %></td><td><%= item.BigAcct %></td><td align="right"><%= item.Amount.ToString("N2") %></td></tr>
            <% } else { %>
            <tr><td>on the statement only</td><td><input name="billtype" value="<%= item.BillType %>" size="6" /></td><td><input name="name" value="<%= item.Name %>" size="8" /></td><td><input name="rowdate" value="<%= item.Date.ToString("dd/MM/yyyy") %>" size="10" /></td>
                <td><input name="desc" value="<%= item.Desc %>" /></td><td><input name="bigacct" value="<%= item.BigAcct %>" /></td><td><input name="amount" value="<%= item.Amount %>" size="8" /></td></tr>
            <% } } %>
            <tr><td>add (on the statement only)</td><td><input name="billtype" size="6" /></td><td><input name="name" size="8" /></td><td><input name="rowdate" value="<%= Date.ToString("dd/MM/yyyy") %>" size="10" /></td>
                <td><input name="desc" /></td><td><input name="bigacct" /></td><td><input name="amount" size="8" /></td></tr>
            <tr><td colspan="6">Balance per book</td><td align="right"><%= Model.bfAmount.ToString("N2") %></td></tr>
            <tr><td colspan="6"><b>Balance per bank statement</b></td><td align="right"><b><%= Model.cfAmount.ToString("N2") %></b></td></tr>
        </table>
        <p><input type="submit" value="Save" /></p>
    </form>
</body>
</html>
