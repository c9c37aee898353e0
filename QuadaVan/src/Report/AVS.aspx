<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.AVS" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Titlename %></title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3><%= Titlename %> <%= Model.DateFrom.ToString("yyyy-MM-dd") %> - <%= Model.DateTo.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <!-- #include file="Vouchers.inc" -->
</body>
</html>
