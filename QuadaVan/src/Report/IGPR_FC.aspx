<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.ILGPR_FC" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Resources.Report.IGPR_FC %></title></head>
<body><% Model.Title = Resources.Report.IGPR_FC; %>
    <!-- #include file="Flow.inc" -->
</body>
</html>
