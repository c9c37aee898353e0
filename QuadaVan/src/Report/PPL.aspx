<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.PPL" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Project profit and loss</title></head>
<body>
    <h2><%= Model.CompanyName %></h2>
    <h3>Project profit and loss <%= Model.taProject.Rows.Count > 0 ? Model.taProject.Rows[0]["fno"] + " " + Model.taProject.Rows[0]["fname"] : "" %>
        <%= Model.DateFrom.ToString("yyyy-MM-dd") %> - <%= Model.DateTo.ToString("yyyy-MM-dd") %> (<%= Model.Cur %>)</h3>
    <table border="1">
        <tr><th></th><th>Date</th><th>No.</th><th>Currency</th><th>Rate</th><th>Foreign amount</th><th>Amount</th></tr>
        <% var sections = new object[][] { new object[] { "Revenue", Model.revenue, Model.sRevenue }, new object[] { "Sales returns", Model.salesReturn, Model.sSalesReturn },
               new object[] { "Other income", Model.otherIncome, Model.sOtherIncome }, new object[] { "Cost of sales", Model.COGS, Model.sCOGS },
               new object[] { "Purchase returns", Model.purchasesReturn, Model.sPurchasesReturn }, new object[] { "Expenses", Model.expenses, Model.sExpenses },
               new object[] { "Provision for bad debts", Model.provisionForBadDebt, Model.sProvisionForBadDebt }, new object[] { "Other expenses", Model.otherExpenses, Model.sOtherExpenses } };
           foreach (var section in sections) { %>
        <tr><td colspan="7"><b><%= section[0] %></b></td></tr>
        <% foreach (var item in (System.Collections.Generic.List<Zero.WebHelper.ViewModels.PPLItem>)section[1]) { %>
        <tr><td></td><td><%= item.date %></td><td><%= item.billNo %></td><td><%= item.foreCode %></td><td align="right"><%= item.foreRate %></td><td align="right"><%= item.foreAmount.ToString("N2") %></td><td align="right"><%= item.amount.ToString("N2") %></td></tr>
        <% } %>
        <tr><td colspan="6">Subtotal</td><td align="right"><%= ((decimal)section[2]).ToString("N2") %></td></tr>
        <% } %>
        <tr><td colspan="6"><b>Net profit</b></td><td align="right"><b><%= (Model.sRevenue - Model.sSalesReturn + Model.sOtherIncome - Model.sCOGS + Model.sPurchasesReturn - Model.sExpenses - Model.sProvisionForBadDebt - Model.sOtherExpenses).ToString("N2") %></b></td></tr>
    </table>
</body>
</html>
