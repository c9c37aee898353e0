<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.PPLSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Project profit and loss</title></head>
<body>
    <h2>Project profit and loss</h2>
    <form method="get" action="/Report/PPL.aspx">
        <p>Project <select name="projectID"><% foreach (System.Data.DataRow project in dt.Rows) { %><option value="<%= project["fidproj"] %>"><%= project["fno"] %> <%= project["fname"] %></option><% } %></select></p>
        <p>From <input name="DateFrom" value="<%= new DateTime(DateTime.Now.Year, 1, 1).ToString("yyyy-MM-dd") %>" /> to <input name="DateTo" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" /></p>
        <p><input type="submit" value="Show" /></p>
    </form>
</body>
</html>
