<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.SCR" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.Linq" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Salesman commission</title></head>
<body>
    <% var data = new Zero.DatabaseProvider.SQLGetData(); string ab = IDAB.ToString();
       DateTime from = Zero.WebHelper.RequestHelper.GetDateTime("DateFrom", new DateTime(DateTime.Now.Year, 1, 1)), to = Zero.WebHelper.RequestHelper.GetDateTime("DateTo", DateTime.Now.Date); %>
    <h2><%= CompanyName %></h2>
    <h3>Salesman commission <%= from.ToString("yyyy-MM-dd") %> - <%= to.ToString("yyyy-MM-dd") %> (<%= Cur %>)</h3>
    <form method="get" action="/Report/SCR.aspx">
        <p>Salesman <select name="salesmanid"><% foreach (var man in new Zero.DatabaseProvider.Entities().TEmployee.Where(c => c.FIDAB == IDAB).OrderBy(c => c.FNO)) { %>
            <option value="<%= man.FIDEmp %>"<%= man.FIDEmp.ToString() == fidemp ? " selected=\"selected\"" : "" %>><%= man.FNO %> <%= man.FName %></option><% } %></select>
            from <input name="DateFrom" value="<%= from.ToString("yyyy-MM-dd") %>" /> to <input name="DateTo" value="<%= to.ToString("yyyy-MM-dd") %>" /> <input type="submit" value="Show" />
            <a href="/Report/SCRExport.aspx<%= Server.HtmlEncode(Request.Url.Query) %>">Export with the commission (CSV)</a></p>
    </form>
    <table border="1">
        <tr><th>Customer</th><th>Invoice</th><th>Date</th><th>Sales</th><th>Returns</th><th>Net sales</th><th>Received</th><th>Unpaid</th><th>Commission</th></tr>
        <% foreach (DataRow customer in data.CustomerInfo(ab).Rows) { decimal total = 0; foreach (DataRow bill in data.DataOfSCR(ab, fidemp, customer["fidbe"].ToString(), from, to).Rows) {
               DataTable returned = data.ReturnSales(ab, bill["fnobill"].ToString()), received = data.ReceivedAmount(ab, bill["fnobill"].ToString());
               decimal amount = Convert.ToDecimal(bill["fcuramount"]), back = returned.Rows.Count > 0 ? Convert.ToDecimal(returned.Rows[0]["fcuramount"]) : 0, paid = received.Rows.Count > 0 ? Convert.ToDecimal(received.Rows[0]["fcuramount"]) : 0; %>
        <tr><td><%= customer["fno"] %> <%= customer["fname"] %></td><td><%= bill["fnobill"] %></td><td><%= Convert.ToDateTime(bill["fdate"]).ToString("yyyy-MM-dd") %></td><td align="right"><%= amount.ToString("N2") %></td>
            <td align="right"><%= back.ToString("N2") %></td><td align="right"><%= (amount - back).ToString("N2") %></td><td align="right"><%= paid.ToString("N2") %></td><td align="right"><%= (amount - back - paid).ToString("N2") %></td><td></td></tr>
        <% total += amount; } if (total == 0) { continue; }
           // the commission of the sales to the customer: the rate of the first band (FRange1..5) that the total stays under
           DataTable bands = data.SalesCust(ab, fidemp, customer["fidbe"].ToString()); decimal rate = 0;
           for (int i = 5; i >= 1 && bands.Rows.Count > 0; i--) { if (!(bands.Rows[0]["frange" + i] is DBNull) && total < Convert.ToDecimal(bands.Rows[0]["frange" + i])) { rate = Convert.ToDecimal(bands.Rows[0]["frate" + i]); } } %>
        <tr><td colspan="3"><b>Sales to <%= customer["fno"] %></b></td><td align="right"><b><%= total.ToString("N2") %></b></td><td colspan="4"></td><td align="right"><b><%= (total * rate / 100).ToString("N2") %></b></td></tr>
        <% } %>
    </table>
</body>
</html>
