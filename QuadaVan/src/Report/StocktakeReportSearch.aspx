<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.StocktakeReportSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body><% bool dateFrom = false, bes = false, invs = true, cost = true; string toName = "DateTo"; %>
    <!-- #include file="Search.inc" -->
</body>
</html>
