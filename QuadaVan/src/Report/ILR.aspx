<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.ILR" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title></head>
<body>
    <!-- #include file="Flow.inc" -->
    <p><a href="/Report/ILRExport.aspx<%= Server.HtmlEncode(Request.Url.Query) %>">Export (CSV)</a></p>
</body>
</html>
