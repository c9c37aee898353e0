<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.EditFixedAssets" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Fixed assets</title></head>
<body>
    <p><a href="/Base/AddFixedAssets.aspx">Add fixed asset</a> | <a href="/Base/AddFixedAssetsNature.aspx">Fixed-asset natures</a></p>
    <h2>Fixed assets</h2>
    <table border="1">
        <tr><th>Code</th><th>Nature</th><th>Acquired</th><th>Cost (<%= Cur %>)</th><th>Description</th><th>Rate %</th><th></th></tr>
        <% foreach (System.Data.DataRow row in new Zero.DatabaseProvider.SQLGetData().FixedAssets(IDAB).Rows) {
               string code = HttpUtility.UrlEncode(row["FAssetsCode"].ToString()); %>
        <tr><td><%= row["FAssetsCode"] %></td><td><%= row["FNatureCode"] %></td><td><%= ((DateTime)row["FAcquireDate"]).ToString("dd/MM/yyyy") %></td>
            <td><%= row["FAcquireCost"] %></td><td><%= row["FDescription"] %></td><td><%= row["FRate"] %></td>
            <td><a href="/Base/EditFixedAssets.aspx?code=<%= code %>&nature=<%= HttpUtility.UrlEncode(row["FNatureCode"].ToString()) %>&date=<%= ((DateTime)row["FAcquireDate"]).ToString("dd/MM/yyyy") %>&cost=<%= row["FAcquireCost"] %>&desc=<%= HttpUtility.UrlEncode(row["FDescription"].ToString()) %>&rate=<%= row["FRate"] %>">Edit</a>
                <a href="/Base/EditFixedAssets.aspx?sql=0&code=<%= code %>">Delete</a></td></tr>
        <% } %>
    </table>
</body>
</html>
