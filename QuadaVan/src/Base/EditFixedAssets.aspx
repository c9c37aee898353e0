<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.EditFixedAssets" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Edit fixed asset</title></head>
<body>
    <p><a href="/Base/SearchFixedAssets.aspx?range=ALL&range2=ALL">Fixed assets</a></p>
    <h2>Edit fixed asset <%= HttpUtility.HtmlEncode(Request["code"]) %></h2>
    <form method="post" action="/Base/EditFixedAssets.aspx">
        <input type="hidden" name="sql" value="2" />
        <input type="hidden" name="code" value="<%= HttpUtility.HtmlEncode(Request["code"]) %>" />
        <p>Nature <input name="nature" value="<%= HttpUtility.HtmlEncode(Request["nature"]) %>" /> Acquired (dd/mm/yyyy) <input name="date" value="<%= HttpUtility.HtmlEncode(Request["date"]) %>" /></p>
        <p>Cost (<%= Cur %>) <input name="cost" value="<%= HttpUtility.HtmlEncode(Request["cost"]) %>" /> Rate % <input name="rate" value="<%= HttpUtility.HtmlEncode(Request["rate"]) %>" /></p>
        <p>Description <input name="desc" size="60" value="<%= HttpUtility.HtmlEncode(Request["desc"]) %>" /></p>
        <p><input type="submit" value="Save" /></p>
    </form>
</body>
</html>
