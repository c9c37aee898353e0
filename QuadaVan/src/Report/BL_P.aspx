<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.BL_P" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Bank balances</title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3>Bank balances as at <%= Model.Date.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <p><a href="/Report/BLExport_P.aspx?Date=<%= Model.Date.ToString("yyyy-MM-dd") %>">Export (CSV)</a></p>
    <table border="1">
        <tr><th></th><th><%= Model.Date.ToString("yyyy-MM-dd") %></th><th><%= Model.Date.AddYears(-1).ToString("yyyy-MM-dd") %></th></tr>
        <!-- #include file="Rows.inc" -->
    </table>
</body>
</html>
