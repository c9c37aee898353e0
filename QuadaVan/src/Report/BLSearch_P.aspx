<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.BLSearch_P" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Bank balances</title></head>
<body>
    <h2>Bank balances</h2>
    <form method="get" action="/Report/BL_P.aspx">
        <p>As at <input name="Date" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" /> <input type="submit" value="Show" /></p>
    </form>
</body>
</html>
