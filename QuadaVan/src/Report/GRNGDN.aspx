<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.GRNGDN" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <!-- #include file="Flow.inc" -->
</body>
</html>
