<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.TSSearch" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Transactions summary</title></head>
<body>
    <h2>Transactions summary</h2>
    <form method="get" action="/Report/TS.aspx">
        <p>From <input name="DateFrom" value="<%= new DateTime(DateTime.Now.Year, 1, 1).ToString("yyyy-MM-dd") %>" /> to <input name="DateTo" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" /></p>
        <p>Leave out: <% string[] names = { "Account input", "Invoices to customers", "Receipts from customers", "Cash sales", "Purchases from suppliers", "Payments to suppliers", "Cash purchases", "Expenses of vendors", "Payments to vendors", "Cash expenses", "All-in-one entries" };
            for (int i = 0; i < names.Length; i++) { %><label><input type="checkbox" name="acct" value="<%= "0123456789a"[i] %>" /><%= names[i] %></label> <% } %></p>
        <p><input type="submit" value="Show" /></p>
    </form>
    <form method="get" action="/Report/TS.aspx">
        <p><input type="hidden" name="ByNO" value="1" />By number <input name="no" /> <input type="submit" value="Show" /></p>
    </form>
</body>
</html>
