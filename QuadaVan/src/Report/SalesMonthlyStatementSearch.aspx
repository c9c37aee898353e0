<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.SalesMonthlyStatementSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Model.Title %></title><script src="/Scripts/grid.js"></script></head>
<body>
    <h2><%= Model.Title %></h2>
    <form method="get" action="<%= Model.SearchUrl %>">
        <p><%= Model.BEName %> <select name="IDBE"></select> As at <input name="Date" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" /></p>
        <p>Currency <select name="cur"><% foreach (var c in Model.Currencies) { %><option<%= c.Cur == Model.Currency ? " selected=\"selected\"" : "" %>><%= c.Cur %></option><% } %></select>
            Overdue by more than <input name="overDays" value="0" size="4" /> days</p>
        <p><input type="submit" value="Show" /></p>
    </form>
    <script>fillSelect(document.forms[0].elements["IDBE"], "<%= Model.BEUrl %>&term=");</script>
</body>
</html>
