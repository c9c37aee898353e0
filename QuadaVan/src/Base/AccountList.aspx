<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.AccountList" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Chart of accounts</title><script src="/Scripts/grid.js"></script></head>
<body>
    <h2>Chart of accounts</h2>
    <% if (IsUsed) { %><p>This book has entries: the nature of an account that is used cannot be changed.</p><% } %>
    <p><a href="/Base/AccountEdit.aspx">Create account or group</a></p>
    <p>No. from <input id="NoFrom" /> to <input id="NoTo" /> <a href="#" onclick="return search()">Search</a></p>
    <table id="list" border="1"><tr><th></th><th>No.</th><th>Name</th><th>Group</th><th>Nature</th><th>ID</th><th></th><th>Default</th><th></th></tr></table>
    <script>
        function search() {
            loadGrid("list", "/Ajax/Base/Accounts.ashx", "searchType=rangeNo&NoFrom=" + encodeURIComponent(document.getElementById("NoFrom").value) +
                "&NoTo=" + encodeURIComponent(document.getElementById("NoTo").value), function (row) {
                    return '<a href="/Base/AccountEdit.aspx?ID=' + row.cell[5] + '">Edit</a>';
                });
            return false;
        }
        search();
    </script>
</body>
</html>
