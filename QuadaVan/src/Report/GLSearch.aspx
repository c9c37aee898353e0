<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.GLSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - General ledger</title></head>
<body>
    <h2>General ledger</h2>
    <form method="get" action="/Report/GL.aspx">
        <p>From <input name="DateFrom" value="<%= new DateTime(DateTime.Now.Year, 1, 1).ToString("yyyy-MM-dd") %>" /> to <input name="DateTo" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" /></p>
        <p>Account no. from <input name="AcctFrom" /> to <input name="AcctTo" /></p>
        <p><input type="submit" value="Show" /></p>
    </form>
</body>
</html>
