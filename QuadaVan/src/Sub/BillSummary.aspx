<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Sub.BillSummary" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Subscribe</title><script src="/Scripts/grid.js"></script><script src="/Scripts/post.js"></script></head>
<body>
    <h2>Subscribe</h2>
    <form id="order" action="/Sub/SaveSubscribe.aspx" method="post">
        <p>Months (1, 6 or 12):
            Full package <select name="all"><option>0</option><option>1</option><option>6</option><option>12</option></select>
            Sales reports <select name="RS"><option>0</option><option>1</option><option>6</option><option>12</option></select>
            Purchases reports <select name="RP"><option>0</option><option>1</option><option>6</option><option>12</option></select>
            Various reports / standard accounting <select name="RV"><option>0</option><option>1</option><option>6</option><option>12</option></select>
            Functions zone <select name="RF"><option>0</option><option>1</option><option>6</option><option>12</option></select></p>
        <p>Additional users <input type="text" name="txtUser" value="0" size="3" /> for
            <select name="UP"><option>0</option><option>1</option><option>6</option><option>12</option></select> months</p>
        <p>Currency <select name="ddlCurrency"><% foreach (string cur in "USD AUD CAD EUR GBP INR JPY NZD PKR TWD ILS DKK CZK BRL MYR MXN NOK PHP PLN SEK CHF THB TRY".Split(' ')) { %><option><%= cur %></option><% } %></select></p>
        <p><a href="#" onclick="return price()">Price</a> <input type="submit" value="Subscribe and pay with PayPal" /></p>
    </form>
    <table id="bill" border="1"><tr><th>Price a month</th><th>Users</th><th>Status</th><th>No.</th><th>Ref. no.</th><th>Date</th><th>Type</th><th>Details</th>
        <th>Start from</th><th>Period</th><th>Expires on</th><th>Days left</th><th>Currency</th><th>Cost</th><th>Renew</th><th></th><th></th></tr></table>
    <p>Bill details from <input id="from" /> to <input id="to" />
        <a href="#" onclick="return exportTo('/Sub/ExportBill.aspx')">Export CSV</a> |
        <a href="/Sub/UserSummary.aspx">Additional users</a></p>
    <script>
        function price() {
            var form = document.getElementById("order");
            loadGrid("bill", "/Ajax/SubscribeHandle/GetBillNow.ashx", formFields(form) + "&curName=" + form.elements["ddlCurrency"].value);
            return false;
        }
        function exportTo(url) {
            window.location = url + "?from=" + encodeURIComponent(document.getElementById("from").value) + "&to=" + encodeURIComponent(document.getElementById("to").value);
            return false;
        }
    </script>
</body>
</html>
