<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.cpa" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - How to order</title></head>
<body>
    <h2>How to order</h2>
    <p>DraviNex online: sign up for free on the <a href="/Main/Login.aspx">sign-in page</a>; after the free trial, subscribe to
        the zones you need from your home page and pay with PayPal.</p>
    <p>DraviNex desktop edition (Standard or Professional, 1 or 5 users): order it, pay with PayPal, and the serial number
        comes by e-mail. If your accountant is in the <a href="/Main/cpa_alliance.aspx">CPA Alliance</a>, give the CPA code
        when you order.</p>
    <p><a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
