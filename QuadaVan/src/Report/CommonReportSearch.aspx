<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.CommonReportSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body><% bool dateFrom = true, bes = true, invs = false, cost = false; string toName = "DateTo"; %>
    <!-- #include file="Search.inc" -->
</body>
</html>
