<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.SizeEdit" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Sizes</title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <p><a href="/Base/InvList.aspx">Items</a> | <a href="/Base/InvEdit.aspx">Categories</a> | <a href="/Base/LocationEdit.aspx">Locations</a></p>
    <h2>Sizes</h2>
    <table id="list" border="1"><tr><th></th><th>No.</th><th>Size</th><th>ID</th><th></th></tr></table>
    <form id="size" action="/Ajax/Base/SaveSize.ashx" onsubmit="return postForm(this, 'message')">
        <input type="hidden" name="ID" value="0" />
        <p>No. <input name="NO" /> Name <input name="Name" /> <input type="submit" value="Save" /> <input type="reset" value="New" /></p>
        <p id="message"></p>
    </form>
    <script>
        loadGrid("list", "/Ajax/Base/Sizes.ashx", "", function (row) {
            return '<a href="#" onclick="return edit(' + row.cell[3] + ', \'' + row.cell[1] + '\', \'' + row.cell[2] + '\')">Edit</a> ' +
                '<a href="#" onclick="return postFields(\'/Ajax/Base/DeleteSize.ashx\', \'ID=' + row.cell[3] + '\', \'message\')">Delete</a>';
        });
        function edit(id, no, name) {
            var form = document.getElementById("size");
            form.elements["ID"].value = id;
            form.elements["NO"].value = no;
            form.elements["Name"].value = name;
            return false;
        }
    </script>
</body>
</html>
