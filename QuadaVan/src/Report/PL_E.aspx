<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.PL_E" %>
<%@ Import Namespace="System.Linq" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Monthly status</title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3>Monthly status <%= Model.DateFrom.ToString("yyyy-MM") %>: actual and budget (<%= Model.Cur %>)</h3>
    <% var faces = Model.list.Where(r => !string.IsNullOrEmpty(r.ImgFace)).ToList(); string nums = ""; for (int i = 0; i < faces.Count - 1; i++) { nums += "&amp;num" + (2 * i + 1) + "=" + (int)faces[i].CurAmount1 + "&amp;num" + (2 * i + 2) + "=" + (int)faces[i].CurAmount2; } %>
    <% var items = Model.list.Where(r => r.RowType == "DataRow").ToList(); %>
    <p><img src="/Report/ChartNormal_E.aspx?<%= nums %>" alt="Chart" />
        <img src="/Report/ChartDetail_E.aspx?showtype=r&amp;numbers=<%= string.Join("|", items.Select(r => (int)r.CurAmount1 + "|" + (int)r.CurAmount2)) %>&amp;title=<%= Server.UrlEncode(string.Join("|", items.Select(r => r.AccountNO))) %>" alt="Chart by item" /></p>
    <table border="1">
        <tr><th></th><th>Actual</th><th>Budget</th></tr>
        <!-- #include file="Rows.inc" -->
    </table>
</body>
</html>
