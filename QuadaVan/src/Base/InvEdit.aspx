<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.InvEdit" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Item</title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <p><a href="/Base/InvList.aspx">Items</a> | <a href="/Base/LocationEdit.aspx">Locations</a> | <a href="/Base/SizeEdit.aspx">Sizes</a></p>
    <h2><%= Model.FIDInv > 0 ? "Edit item" : "Create item" %></h2>
    <form id="item" action="/Ajax/Base/SaveInventory.ashx" onsubmit="return postForm(this, 'message')">
        <input type="hidden" name="IDInv" value="<%= Model.FIDInv %>" />
        <input type="hidden" name="IDColor" value="<%= Model.FIDColor %>" />
        <input type="hidden" name="IDSize" value="<%= Model.FIDSize %>" />
        <p>No. <input name="NO" value="<%= Model.FNO %>" /> Name <input name="Name" value="<%= Model.FName %>" /></p>
        <p>Specification <input name="Spec" value="<%= Model.FSpec %>" /> Unit <input name="Unit" value="<%= Model.FUnit %>" /></p>
        <p>Category <select name="IDCategory"></select> Location <select name="IDLocation"></select></p>
        <p><input type="submit" value="Save" /></p>
        <p id="message"></p>
    </form>
    <h2>Categories</h2>
    <table id="categories" border="1"><tr><th></th><th>Category</th><th>ID</th><th></th></tr></table>
    <form id="category" action="/Ajax/Base/SaveCategory.ashx" onsubmit="return postForm(this, 'categoryMessage')">
        <input type="hidden" name="ID" value="0" />
        <p>Name <input name="Name" /> <input type="submit" value="Save category" /> <input type="reset" value="New" /></p>
        <p id="categoryMessage"></p>
    </form>
    <script>
        var item = document.getElementById("item");
        fillSelect(item.elements["IDCategory"], "/Ajax/DDLData/Categories.ashx?term=", "<%= Model.FIDCategory %>");
        fillSelect(item.elements["IDLocation"], "/Ajax/DDLData/Locations.ashx?term=", "<%= Model.FIDLocation %>");
        loadGrid("categories", "/Ajax/Base/Categories.ashx", "", function (row) {
            return '<a href="#" onclick="return editCategory(' + row.cell[2] + ', \'' + row.cell[1] + '\')">Edit</a> ' +
                '<a href="#" onclick="return postFields(\'/Ajax/Base/DeleteCategory.ashx\', \'ID=' + row.cell[2] + '\', \'categoryMessage\')">Delete</a>';
        });
        function editCategory(id, name) {
            var form = document.getElementById("category");
            form.elements["ID"].value = id;
            form.elements["Name"].value = name;
            return false;
        }
    </script>
</body>
</html>
