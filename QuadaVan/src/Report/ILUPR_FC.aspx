<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.IUPR_FC" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Resources.Report.ILUPR_FC %></title></head>
<body><% Model.Title = Resources.Report.ILUPR_FC; %>
    <!-- #include file="Flow.inc" -->
</body>
</html>
