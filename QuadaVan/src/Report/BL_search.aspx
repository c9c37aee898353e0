<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.BLSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Balance sheet</title></head>
<body>
    <h2>Balance sheet</h2>
    <form method="get" action="/Report/BL.aspx">
        <p>As at <input name="Date" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" /> <input type="submit" value="Show" /></p>
    </form>
</body>
</html>
