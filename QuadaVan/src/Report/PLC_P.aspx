<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.PLC_P" %>
<%@ Import Namespace="System.Linq" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Monthly status comparison</title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3>Monthly status <%= Model.DateFrom.ToString("yyyy-MM") %> compared with the budget (<%= Model.Cur %>)</h3>
    <% var faces = Model.list.Where(r => !string.IsNullOrEmpty(r.ImgFace)).ToList(); string nums = ""; for (int i = 0; i < faces.Count - 1; i++) { nums += "&amp;num" + (2 * i + 1) + "=" + (int)faces[i].CurAmount1 + "&amp;num" + (2 * i + 2) + "=" + (int)faces[i].CurAmount2; } %>
    <p><img src="/Report/ChartNormal.aspx?<%= nums %>" alt="Chart" /></p>
    <table border="1">
        <tr><th></th><th>Actual</th><th>Budget</th></tr>
        <!-- #include file="Rows.inc" -->
    </table>
</body>
</html>
