<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.ISR" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <!-- #include file="Flow.inc" -->
</body>
</html>
