<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.LocationEdit" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Locations</title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <p><a href="/Base/InvList.aspx">Items</a> | <a href="/Base/InvEdit.aspx">Categories</a> | <a href="/Base/SizeEdit.aspx">Sizes</a></p>
    <h2>Locations</h2>
    <table id="list" border="1"><tr><th></th><th>Location</th><th>Consignment</th><th>ID</th><th></th></tr></table>
    <form id="location" action="/Ajax/Base/SaveLocation.ashx" onsubmit="return postForm(this, 'message')">
        <input type="hidden" name="txtID" value="0" />
        <p>Name <input name="txtName" /> <label><input type="checkbox" name="cbxIsCon" value="1" /> Consignment out</label>
            <input type="submit" value="Save" /> <input type="reset" value="New" /></p>
        <p id="message"></p>
    </form>
    <script>
        loadGrid("list", "/Ajax/Base/Locations.ashx", "", function (row) {
            return '<a href="#" onclick="return edit(' + row.cell[3] + ', \'' + row.cell[1] + '\', ' + (row.cell[2] == "Yes") + ')">Edit</a> ' +
                '<a href="#" onclick="return postFields(\'/Ajax/Base/DeleteLocation.ashx\', \'ID=' + row.cell[3] + '\', \'message\')">Delete</a>';
        });
        function edit(id, name, consign) {
            var form = document.getElementById("location");
            form.elements["txtID"].value = id;
            form.elements["txtName"].value = name;
            form.elements["cbxIsCon"].checked = consign;
            return false;
        }
    </script>
</body>
</html>
