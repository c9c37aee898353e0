// The document pages (Bill/*.aspx): the lines stay in the session through the Ajax/DoBill handlers until one save.
// Each page has a fieldset "billHead" (type, rate, gst, ...), fieldsets for a line and an item, and tables for both.
var billLine = 0, billItemLine = 0;

function billFields(id) {
    var fields = [], set = document.getElementById(id).elements;
    for (var i = 0; i < set.length; i++) {
        var e = set[i];
        if (e.name && (e.type !== "radio" && e.type !== "checkbox" || e.checked)) {
            fields.push(encodeURIComponent(e.name) + "=" + encodeURIComponent(e.value));
        }
    }
    return fields.join("&");
}

function billPost(url, body, then) {
    var request = new XMLHttpRequest();
    request.open("POST", url);
    request.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    request.onload = function () { then(request.responseText ? JSON.parse(request.responseText) : {}); };
    request.send(body + "&" + billFields("billHead"));
    return false;
}

function billType() {
    return document.getElementById("billHead").elements.type.value;
}

// shows the totals of an answer ({type, message}, {success, data} or {Action, Value}: a BillJson or an error) and the lines
function billShow(answer) {
    var total = answer.data || answer.Value || answer.message || {};
    if ([answer.type, answer.success, answer.Action].indexOf("Error") >= 0) {
        document.getElementById("billMessage").innerHTML = total.Value;
    }
    document.getElementById("billTotal").innerHTML = "Total " + (total.Total || 0) + " | Tax " + (total.GSTTotal || 0) + " | In the system currency " + (total.CurTotal || 0);
    loadGrid("billLines", "/Ajax/DoBill/GetAcctEntries.ashx", "type=" + billType(), function (row) {
        return "<a href='#' onclick='return billDelete(\"DeleteAcctEntries\", " + row.id + ")'>delete</a> <a href='#' onclick='return billItems(" + row.id + ")'>items</a>";
    });
    if (document.getElementById("billItems")) {
        billItems(billItemLine);
    }
}

function billAddLine() {
    var set = document.getElementById("billLine").elements, body = billFields("billLine") + "&EntryID=" + (++billLine);
    if (set.sign) {
        body += "&Amount=" + set.sign.value * set.Value.value;
    }
    return billPost("/Ajax/DoBill/AddAcctEntries.ashx", body, billShow);
}

function billAddItem() {
    billItemLine = document.getElementById("billItem").elements.entryIDAcct.value;
    return billPost("/Ajax/DoBill/AddInvEntries.ashx", billFields("billItem"), billShow);
}

function billItems(line) {
    billItemLine = line;
    document.getElementById("billItem").elements.entryIDAcct.value = line;
    loadGrid("billItems", "/Ajax/DoBill/GetInvEntries.ashx", "type=" + billType() + "&itemEntryID=" + line, function (row) {
        return "<a href='#' onclick='return billDelete(\"DeleteInvEntries\", " + row.id + ")'>delete</a>";
    });
    return false;
}

function billDelete(handler, id) {
    return billPost("/Ajax/DoBill/" + handler + ".ashx", "EntryID=" + id, billShow);
}

// saves the document and opens it again (its page with ID) or shows the first error
function billSave() {
    return billPost(document.getElementById("billHead").getAttribute("action"), "", function (answer) {
        if (answer.type === "Success") {
            window.location = window.location.pathname + "?type=" + billType() + "&ID=" + answer.message.returnId;
        } else {
            document.getElementById("billMessage").innerHTML = answer.message.Value;
        }
    });
}

// fills each select that has a data-list "id:name;id:name" (the models' dropdown strings) and picks its data-value
function billOptions() {
    var selects = document.querySelectorAll("select[data-list]");
    for (var i = 0; i < selects.length; i++) {
        var items = selects[i].getAttribute("data-list").split(";");
        for (var j = 0; j < items.length; j++) {
            var k = items[j].indexOf(":");
            selects[i].add(new Option(items[j].substring(k + 1), items[j].substring(0, k)));
        }
        selects[i].value = selects[i].getAttribute("data-value");
    }
}
