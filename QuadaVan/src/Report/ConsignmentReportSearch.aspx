<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.ConsignmentReportSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body><% bool dateFrom = true, bes = false, invs = true, cost = false; string toName = "DateTo"; %>
    <!-- #include file="Search.inc" -->
</body>
</html>
