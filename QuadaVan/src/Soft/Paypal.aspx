<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.Paypal" %>
<% string site = System.Configuration.ConfigurationManager.AppSettings["OfficalSite"], user = Request.QueryString["userCount"], edition = Request.QueryString["Edition"]; %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - PayPal</title></head>
<body onload="document.forms[0].submit()">
    <form action="<%: System.Configuration.ConfigurationManager.AppSettings["PaypalURL"] %>" method="post">
        <input type="hidden" name="cmd" value="_xclick" />
        <input type="hidden" name="business" value="<%: System.Configuration.ConfigurationManager.AppSettings["PaypayUser"] %>" />
        <input type="hidden" name="item_name" value="DraviNex <%: edition == "S" ? "Standard" : "Professional" %>, <%: user %> user(s)" />
        <input type="hidden" name="amount" value="<%: Request.QueryString["txtAmount"] %>" />
        <input type="hidden" name="currency_code" value="<%: Request.QueryString["ddlCurrency"] %>" />
        <input type="hidden" name="option_name1" value="ID" />
        <input type="hidden" name="option_selection1" value="<%: Request.QueryString["id"] %>" />
        <input type="hidden" name="notify_url" value="<%: site %>/Ajax/Paypal/PurchaseSoft.ashx" />
        <input type="hidden" name="return" value="<%: site %>/Soft/PurchaseSuccess.aspx?user=<%: user %>&amp;Edition=<%: edition %>" />
        <noscript><input type="submit" value="Pay with PayPal" /></noscript>
    </form>
</body>
</html>
