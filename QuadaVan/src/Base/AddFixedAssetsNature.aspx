<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.WebForm1" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Fixed-asset natures</title></head>
<body>
    <p><a href="/Base/AddFixedAssets.aspx">Add fixed asset</a> | <a href="/Base/SearchFixedAssets.aspx?range=ALL&range2=ALL">Fixed assets</a></p>
    <h2>Fixed-asset natures</h2>
    <p><%= remind %><%= success %></p>
    <table border="1">
        <tr><th>Code</th><th>Name</th><th>Rate %</th><th>Method</th><th></th></tr>
        <% foreach (System.Data.DataRow row in new Zero.DatabaseProvider.SQLGetData().FixedAssetsNature(IDAB).Rows) { %>
        <tr><td><%= row["FNatureCode"] %></td><td><%= row["FName"] %></td><td><%= row["FUldRate"] %></td>
            <td><%= row["FIsUse"].ToString() == "1" ? "Straight line" : "Reducing balance" %></td>
            <td><a href="?sql=0&code=<%= HttpUtility.UrlEncode(row["FNatureCode"].ToString()) %>">Delete</a></td></tr>
        <% } %>
    </table>
    <form method="get">
        <input type="hidden" name="sql" value="1" />
        <p>Code <input name="code" /> Name <input name="name" /> Rate % <input name="rate" /></p>
        <p><label><input type="radio" name="method" value="true" checked="checked" /> Straight line</label>
            <label><input type="radio" name="method" value="false" /> Reducing balance</label></p>
        <p><input type="submit" value="Add" /></p>
    </form>
</body>
</html>
