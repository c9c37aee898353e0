<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.AlList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="BillContent" runat="server">
    <% if (Model.HasCreate) { %><p><a href="<%= Model.NewURL %>">New</a></p><% } %>
    <p>
        From <input id="sdate" />
        to <input id="edate" />
        <%= Model.NoName %> <input id="no" />
        <button type="button" onclick="listBills()">Search</button>
    </p>
    <% if (Model.HasList) { %>
    <table id="list" border="1"><tr><th></th><th><%= Model.NoName %></th><th>Date</th><th>ID</th><th></th></tr></table>
    <% } %>
    <p id="message"></p>
    <script>
        function listBills() {
            var query = "showBE=<%= Model.ShowBE %>&type=<%= HttpUtility.UrlEncode(Request["type"]) %>";
            var fields = ["sdate", "edate", "no"];
            for (var i = 0; i < fields.length; i++) {
                query += "&" + fields[i] + "=" + encodeURIComponent(document.getElementById(fields[i]).value);
            }
            loadGrid("list", "<%= Model.SearchURI %>", query, function (row) {
                var id = row.cell[3];
                return '<a href="<%= Model.NewURL %>?ID=' + id + '">Open</a>'
                    + (canDelete ? ' <a href="#" onclick="return deleteBill(' + id + ')">Delete</a>' : '');
            });
        }
        var canDelete = <%= Model.HasDelete ? "true" : "false" %>;
        function deleteBill(id) {
            return postFields("<%= Model.DeleteURI %>&ID=" + id, "", "message", listBills);
        }
        <% if (Model.HasList) { %>listBills();<% } %>
    </script>
</asp:Content>
