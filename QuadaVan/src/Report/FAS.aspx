<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.FAS" %>
<%@ Import Namespace="System.Linq" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Fixed-asset schedule</title></head>
<body>
    <h2><%= companyName %></h2>
    <h3>Fixed-asset schedule: depreciation <%= dateFrom.ToString("yyyy-MM-dd") %> - <%= dateTo.ToString("yyyy-MM-dd") %> (<%= Cur %>)</h3>
    <form method="get" action="/Report/FAS.aspx">
        <p>From <input name="DateFrom" value="<%= dateFrom.ToString("yyyy-MM-dd") %>" /> to <input name="DateTo" value="<%= dateTo.ToString("yyyy-MM-dd") %>" /> (two years at most)</p>
        <p>Assets from <select name="ItemFrom"><% for (int i = 0; i < dtFixedAssets.Rows.Count; i++) { %><option value="<%= i %>"<%= i == itemFrom ? " selected=\"selected\"" : "" %>><%= dtFixedAssets.Rows[i]["FAssetsCode"] %></option><% } %></select>
            to <select name="ItemTo"><% for (int i = 0; i < dtFixedAssets.Rows.Count; i++) { %><option value="<%= i %>"<%= i == itemTo - 1 ? " selected=\"selected\"" : "" %>><%= dtFixedAssets.Rows[i]["FAssetsCode"] %></option><% } %></select>
            <input type="submit" value="Show" /> <a href="/Report/FARExport.aspx<%= Server.HtmlEncode(Request.Url.Query) %>">Export the register (CSV)</a></p>
    </form>
    <table border="1">
        <tr><th>Asset</th><th>Acquired</th><th>Cost</th><% foreach (DateTime month in aDateShow) { %><th><%= month.ToString("yyyy-MM-dd") %></th><% } %><th>Total</th></tr>
        <% for (int j = 0; j < mainData.Count; j++) { var asset = dtFixedAssets.Rows[itemFrom + j]; var depreciation = (double[])mainData[j]; %>
        <tr><td><%= asset["FAssetsCode"] %> <%= asset["FDescription"] %></td><td><%= Convert.ToDateTime(asset["FAcquireDate"]).ToString("yyyy-MM-dd") %></td><td align="right"><%= Convert.ToDecimal(asset["FAcquireCost"]).ToString("N2") %></td>
            <% foreach (double amount in depreciation) { %><td align="right"><%= amount.ToString("N2") %></td><% } %><td align="right"><%= depreciation.Sum().ToString("N2") %></td></tr>
        <% } %>
        <tr><td colspan="3"><b>Total</b></td><% foreach (double amount in sumOfMainData) { %><td align="right"><b><%= amount.ToString("N2") %></b></td><% } %><td align="right"><b><%= sumOfMainData.Sum().ToString("N2") %></b></td></tr>
    </table>
</body>
</html>
