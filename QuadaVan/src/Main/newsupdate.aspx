<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.newsupdate" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - News</title></head>
<body>
    <h2>News</h2>
    <ul>
        <li>Subscriptions: report and function zones and extra users, paid with PayPal, with a free three-month trial.</li>
        <li>The desktop edition, Standard and Professional, for one or five users.</li>
        <li>The CPA Alliance and the reseller programme.</li>
    </ul>
    <p><a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
