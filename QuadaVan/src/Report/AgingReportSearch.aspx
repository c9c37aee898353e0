<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.AgingReportSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body><% bool dateFrom = false, bes = true, invs = false, cost = false; string toName = "Date"; %>
    <!-- #include file="Search.inc" -->
</body>
</html>
