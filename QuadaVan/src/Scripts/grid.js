// Fills a plain table from a jqGrid handler's JSON: {page, total, records, rows: [{id, cell: [...]}], userdata}.
// The table keeps its first (heading) row; each row's cells follow in order, then what links(row) returns
// (open / delete links; it may also change the row's cells), the footer (userdata) where the table asks for it (data-footer:
// its handler sums the rows; other handlers send a fixed placeholder), and a pager row under the table. query: extra "a=b&c=d" parameters.
function loadGrid(tableId, url, query, links, page) {
    page = page || 1;
    var request = new XMLHttpRequest();
    request.open("GET", url + "?rows=20&page=" + page + (query ? "&" + query : ""));
    request.onload = function () {
        var data = request.responseText ? JSON.parse(request.responseText) : {};
        var table = document.getElementById(tableId);
        while (table.rows.length > 1) {
            table.deleteRow(1);
        }
        var rows = data.rows || [];
        for (var i = 0; i < rows.length; i++) {
            var tr = table.insertRow(-1);
            var extra = links ? links(rows[i]) : null;
            for (var j = 0; j < rows[i].cell.length; j++) {
                tr.insertCell(-1).innerHTML = rows[i].cell[j] === null ? "" : rows[i].cell[j];
            }
            if (links) {
                tr.insertCell(-1).innerHTML = extra;
            }
        }
        if (data.userdata && table.getAttribute("data-footer")) {
            var foot = table.insertRow(-1);
            for (var key in data.userdata) {
                foot.insertCell(-1).innerHTML = key + ": " + data.userdata[key];
            }
        }
        var pager = table.insertRow(-1).insertCell(-1);
        pager.colSpan = 20;
        var last = data.total || 1;
        pager.innerHTML = "Page " + page + " of " + last + " (" + (data.records || 0) + ")";
        if (page > 1) {
            pager.appendChild(pageLink(" previous", function () { loadGrid(tableId, url, query, links, page - 1); }));
        }
        if (page < last) {
            pager.appendChild(pageLink(" next", function () { loadGrid(tableId, url, query, links, page + 1); }));
        }
    };
    request.send();
}

function pageLink(text, go) {
    var a = document.createElement("a");
    a.href = "#";
    a.innerHTML = text;
    a.onclick = function () { go(); return false; };
    return a;
}

// Fills a select from a DDLData handler's list [{id, label}] (value id, or the field key names, e.g. NO; text label),
// then selects "selected".
function fillSelect(select, url, selected, key) {
    var request = new XMLHttpRequest();
    request.open("GET", url);
    request.onload = function () {
        var list = JSON.parse(request.responseText);
        select.options.length = 0;
        select.options.add(new Option("", key ? "" : "0"));
        for (var i = 0; i < list.length; i++) {
            select.options.add(new Option(list[i].label, list[i][key || "id"]));
        }
        select.value = selected || (key ? "" : "0");
    };
    request.send();
}
