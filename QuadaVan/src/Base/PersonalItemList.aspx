<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.PersonalItemList" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Personal items</title><script src="/Scripts/grid.js"></script></head>
<body>
    <h2>Personal items</h2>
    <p><a href="/Base/PersonalItemEdit.aspx">Create item</a></p>
    <table id="list" border="1"><tr><th></th><th>No.</th><th>Item</th><th>Group</th><th>Nature</th><th>ID</th><th></th><th>Default</th><th></th></tr></table>
    <script>
        loadGrid("list", "/Ajax/Base/Accounts.ashx", "", function (row) {
            return '<a href="/Base/PersonalItemEdit.aspx?ID=' + row.cell[5] + '">Edit</a>';
        });
    </script>
</body>
</html>
