<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.FRCSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body><% bool dateFrom = true, bes = false, invs = true, cost = true; string toName = "DateTo"; Model.SearchUrl = "/Report/" + (type2 == "FLOWREPORT" ? "FlowReport" : type2) + ".aspx"; %>
    <!-- #include file="Search.inc" -->
    <script>document.forms[0].onsubmit = function () { if (this.ddlCost.value != "All" && this.action.indexOf("/FlowReport.aspx") >= 0) { this.action = "/Report/FlowReportOneCost.aspx"; } };</script>
</body>
</html>
