<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.PLSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Profit and loss</title></head>
<body>
    <h2>Profit and loss account</h2>
    <form method="get" action="/Report/PL.aspx">
        <p>From <input name="DateFrom" value="<%= new DateTime(DateTime.Now.Year, 1, 1).ToString("yyyy-MM-dd") %>" /> to <input name="DateTo" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" />
            <input type="submit" value="Show" /></p>
    </form>
</body>
</html>
