<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.TBSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Trial balance</title></head>
<body>
    <h2>Trial balance</h2>
    <form method="get" action="/Report/TB.aspx">
        <p>From <input name="DateFrom" value="<%= new DateTime(DateTime.Now.Year, 1, 1).ToString("yyyy-MM-dd") %>" /> to <input name="DateTo" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" /></p>
        <p>Account no. from <input name="AcctFrom" /> to <input name="AcctTo" /></p>
        <p><input type="submit" value="Show" /></p>
    </form>
</body>
</html>
