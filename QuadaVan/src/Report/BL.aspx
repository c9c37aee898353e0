<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.BL" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Balance sheet</title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3>Balance sheet as at <%= Model.Date.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <table border="1">
        <tr><th></th><th><%= Model.Date.ToString("yyyy-MM-dd") %></th><th><%= Model.Date.AddYears(-1).ToString("yyyy-MM-dd") %></th></tr>
        <!-- #include file="Rows.inc" -->
    </table>
</body>
</html>
