<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.BRSearch" %>
<%@ Import Namespace="System.Linq" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Bank reconciliation</title></head>
<body>
    <h2>Bank reconciliation</h2>
    <p><%= success %></p>
    <form method="get" action="/Report/BR.aspx">
        <p>Account <select name="acct"><% foreach (var account in acct) { %><option value="<%= account.FIDAcct %>"><%= account.FNO %> <%= account.FName %></option><% } %></select>
            at <input name="date" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" /> <input type="submit" value="Reconcile" /></p>
    </form>
    <table border="1">
        <tr><th>Date</th><th>Account</th></tr>
        <% foreach (object[] pair in MainData) { var account = acct.FirstOrDefault(c => c.FIDAcct.ToString() == pair[1].ToString()); %>
        <tr><td><a href="/Report/BR.aspx?acct=<%= pair[1] %>&amp;date=<%= ((DateTime)pair[0]).ToString("yyyy-MM-dd") %>"><%= ((DateTime)pair[0]).ToString("yyyy-MM-dd") %></a></td><td><%= account == null ? pair[1] : account.FNO + " " + account.FName %></td></tr>
        <% } %>
    </table>
</body>
</html>
