<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.EditSalesCust" %>
<% short type = Zero.WebHelper.RequestHelper.GetShort("type", -1); %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= type == -1 ? "Customers" : type == 1 ? "Suppliers" : "Vendors" %></title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <p><a href="?type=-1">Customers</a> | <a href="?type=1">Suppliers</a> | <a href="?type=2">Vendors</a></p>
    <h2><%= type == -1 ? "Customers" : type == 1 ? "Suppliers" : "Vendors" %></h2>
    <p>No. or name <input id="no" /> <a href="#" onclick="return search()">Search</a></p>
    <table id="list" border="1"><tr><th></th><th>No.</th><th>Name</th><th>Contact</th><th>Tel</th><th>Mobile</th><th>Fax</th><th>E-mail</th><th>Address</th><th>Credit limit</th><th>Credit term</th><th>ID</th><th></th></tr></table>
    <form id="be" action="/Ajax/Base/SaveBE.ashx" onsubmit="return postForm(this, 'message')">
        <input type="hidden" name="type" value="<%= type %>" />
        <input type="hidden" name="IDBE" value="0" />
        <p>No. <input name="NO" /> Name <input name="Name" /> Contact <input name="Contact" /></p>
        <p>Tel <input name="Tel" /> Mobile <input name="Mobile" /> Fax <input name="Fax" /> E-mail <input name="Email" /></p>
        <p>Address <input name="CorrAddress" size="60" /></p>
        <p>Credit limit <input name="CreditLimit" /> Credit term (days) <input name="CreditTerm" /></p>
        <p>Return account <select name="IDReturnAccount"></select></p>
        <p><input type="submit" value="Save" /> <input type="reset" value="New" /></p>
        <p id="message"></p>
    </form>
    <script>
        var rows = {};
        var form = document.getElementById("be");
        function search() {
            loadGrid("list", "/Ajax/Base/BE.asmx", "type=<%= type %>&no=" + encodeURIComponent(document.getElementById("no").value), function (row) {
                rows[row.id] = row.cell;
                return '<a href="#" onclick="return edit(' + row.id + ')">Edit</a>';
            });
            return false;
        }
        function edit(id) {
            var names = ["", "NO", "Name", "Contact", "Tel", "Mobile", "Fax", "Email", "CorrAddress", "CreditLimit", "CreditTerm", "IDBE"];
            for (var i = 1; i < names.length; i++) {
                form.elements[names[i]].value = rows[id][i] === null ? "" : rows[id][i];
            }
            var request = new XMLHttpRequest();
            request.open("GET", "/Ajax/Base/GetBEReturnAcctID.ashx?IDBE=" + rows[id][11]);
            request.onload = function () {
                var answer = JSON.parse(request.responseText);
                form.elements["IDReturnAccount"].value = answer.Data ? answer.Data.ID : "0";
            };
            request.send();
            return false;
        }
        fillSelect(form.elements["IDReturnAccount"], "/Ajax/DDLData/AccountGeneral.ashx?term=&add=none");
        search();
    </script>
</body>
</html>
