<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.AddFixedAssets" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Add fixed asset</title></head>
<body>
    <p><a href="/Base/AddFixedAssetsNature.aspx">Fixed-asset natures</a> | <a href="/Base/SearchFixedAssets.aspx?range=ALL&range2=ALL">Fixed assets</a></p>
    <h2>Add fixed asset</h2>
    <p><%= remind %><%= success %></p>
    <form method="post">
        <input type="hidden" name="sql" value="1" />
        <p>Code <input name="code" /> Nature <select name="nature">
            <% foreach (System.Data.DataRow row in new Zero.DatabaseProvider.SQLGetData().FixedAssetsNature(IDAB).Rows) { %>
            <option value="<%= row["FNatureCode"] %>"><%= row["FNatureCode"] %> <%= row["FName"] %></option>
            <% } %>
        </select></p>
        <p>Acquired (dd/mm/yyyy) <input name="date" value="<%= DateTime.Now.ToString("dd/MM/yyyy") %>" /> Cost (<%= Cur %>) <input name="cost" /></p>
        <p>Description <input name="desc" size="60" /> Rate % (0: the nature's) <input name="rate" value="0" /></p>
        <p><input type="submit" value="Add" /></p>
    </form>
</body>
</html>
