<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.InvList" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Items</title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <p><a href="/Base/InvEdit.aspx">Create item, categories</a> | <a href="/Base/LocationEdit.aspx">Locations</a> | <a href="/Base/SizeEdit.aspx">Sizes</a></p>
    <h2>Items</h2>
    <form id="defaults" action="/Ajax/Base/SetInventorySession.ashx" onsubmit="return postForm(this, 'message')">
        <input type="hidden" name="invID" value="" /><input type="hidden" name="cate" value="" /><input type="hidden" name="loca" value="" />
        <p>New items: category <select name="cateD"></select> location <select name="locaD"></select> <input type="submit" value="Keep as defaults" /></p>
    </form>
    <p>No. or name <input id="no" /> <a href="#" onclick="return search()">Search</a></p>
    <table id="list" border="1"><tr><th></th><th>No.</th><th>Name</th><th>Specification</th><th>Unit</th><th>Category</th><th>Default location</th><th>ID</th><th></th></tr></table>
    <p id="message"></p>
    <script>
        function options(pairs) {
            var list = [["0", ""]];
            var items = pairs ? pairs.split(";") : [];
            for (var i = 0; i < items.length; i++) {
                list.push([items[i].substring(0, items[i].indexOf(":")), items[i].substring(items[i].indexOf(":") + 1)]);
            }
            return list;
        }
        var categories = options("<%= Model.Categories %>"), locations = options("<%= Model.Locations %>");
        function select(list, selected, change) {
            var html = '<select onchange="' + change + '">';
            for (var i = 0; i < list.length; i++) {
                html += '<option value="' + list[i][0] + '"' + (list[i][0] == selected ? " selected" : "") + ">" + list[i][1] + "</option>";
            }
            return html + "</select>";
        }
        var defaults = document.getElementById("defaults");
        defaults.elements["cateD"].outerHTML = select(categories, "", "").replace("<select", '<select name="cateD"');
        defaults.elements["locaD"].outerHTML = select(locations, "", "").replace("<select", '<select name="locaD"');
        function search() {
            loadGrid("list", "/Ajax/Base/Inventories.ashx", "no=" + encodeURIComponent(document.getElementById("no").value), function (row) {
                var id = row.cell[7];
                row.cell[5] = (categories.filter(function (c) { return c[0] == row.cell[5]; })[0] || ["", ""])[1];
                row.cell[6] = select(locations, row.cell[6], "postFields('/Ajax/Base/SetDefaultLocation.ashx', 'InvID=" + id + "&IDLoca=' + this.value, 'message')");
                return '<a href="/Base/InvEdit.aspx?ID=' + id + '">Edit</a>';
            });
            return false;
        }
        search();
    </script>
</body>
</html>
