<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.PLSearch_E" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Monthly status</title></head>
<body>
    <h2>Monthly status against the budget</h2>
    <form method="get" action="/Report/PL_E.aspx">
        <p>Year <input name="year" value="<%= DateTime.Now.Year %>" /> month <input name="month" value="<%= DateTime.Now.Month %>" /> <input type="submit" value="Show" /></p>
    </form>
</body>
</html>
