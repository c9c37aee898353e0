<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.PL" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Profit and loss</title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3>Profit and loss account <%= Model.DateFrom.ToString("yyyy-MM-dd") %> - <%= Model.DateTo.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <p><a href="/Report/PLExport.aspx?DateFrom=<%= Model.DateFrom.ToString("yyyy-MM-dd") %>&amp;DateTo=<%= Model.DateTo.ToString("yyyy-MM-dd") %>">Export (CSV)</a></p>
    <table border="1">
        <tr><th></th><th><%= Model.DateFrom.ToString("yyyy-MM-dd") %> - <%= Model.DateTo.ToString("yyyy-MM-dd") %></th><th>A year before</th></tr>
        <!-- #include file="Rows.inc" -->
    </table>
</body>
</html>
