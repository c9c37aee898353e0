<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.TS" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Titlename %></title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3><%= Titlename %> <%= Model.DateFrom.ToString("yyyy-MM-dd") %> - <%= Model.DateTo.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <p><a href="<%= exportUrl != "" ? exportUrl : "/Report/TSExport.aspx?DateFrom=" + Model.DateFrom.ToString("yyyy-MM-dd") + "&amp;DateTo=" + Model.DateTo.ToString("yyyy-MM-dd") + "&amp;acct=" + Server.UrlEncode(Model.acct) %>">Export (CSV)</a></p>
    <!-- #include file="Vouchers.inc" -->
</body>
</html>
