<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Sub.UserSummary" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Additional users</title><script src="/Scripts/grid.js"></script></head>
<body>
    <h2>Additional users</h2>
    <p>From <input id="from" /> to <input id="to" /> <a href="#" onclick="return search()">Search</a> |
        <a href="#" onclick="return exportTo()">Export CSV</a> | <a href="/Sub/BillSummary.aspx">Subscribe</a></p>
    <table id="list" border="1"><tr><th>Price a month</th><th>Users</th><th></th><th>Status</th><th>No.</th><th>Ref. no.</th><th>Date</th><th>Users</th>
        <th>Paid on</th><th>Start from</th><th>Period</th><th>Expires on</th><th>Days left</th><th>Currency</th><th>Cost</th><th>Renew</th><th></th></tr></table>
    <script>
        function dates() {
            return "from=" + encodeURIComponent(document.getElementById("from").value) + "&to=" + encodeURIComponent(document.getElementById("to").value);
        }
        function search() {
            loadGrid("list", "/Ajax/SubscribeHandle/GetUser.ashx", dates(), function (row) {
                return row.cell[8] === "" ? '<a href="/Sub/PayByNO.aspx?no=' + row.cell[4] + '">Pay</a>' : "";
            });
            return false;
        }
        function exportTo() {
            window.location = "/Sub/ExportUser.aspx?" + dates();
            return false;
        }
        search();
    </script>
</body>
</html>
