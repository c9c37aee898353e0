<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.PLCD_P" %>
<%@ Import Namespace="System.Linq" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Monthly status detail</title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3>Monthly status <%= Model.DateFrom.ToString("yyyy-MM") %>: <%= showType == "e" ? "expenses" : "income" %> by item (<%= Model.Cur %>)</h3>
    <% var items = showType == "e" ? expense : revenue; %>
    <p><img src="/Report/ChartDetail.aspx?showtype=<%= showType %>&amp;numbers=<%= string.Join("|", items.Select(r => (int)r.CurAmount1 + "|" + (int)r.CurAmount2)) %>&amp;title=<%= Server.UrlEncode(string.Join("|", items.Select(r => r.AccountNO))) %>" alt="Chart" /></p>
    <table border="1">
        <tr><th></th><th>Actual</th><th>Budget</th></tr>
        <!-- #include file="Rows.inc" -->
    </table>
</body>
</html>
