// The document pages (Bill/*.aspx): the lines stay in the session through the Ajax/DoBill handlers until one save.
// Each page has a fieldset "billHead" (type, rate, gst, ...), fieldsets for a line and an item, and tables for both.
var billLine = 0, billItemLine = 0, billItem = -1;
// the handlers of a bill's lines; an order's page points them at DoOrderAcct and DoOrderInv (and numbers its items: billItem)
var billUrls = { line: "/Ajax/DoBill/AddAcctEntries.ashx", lines: "/Ajax/DoBill/GetAcctEntries.ashx", deleteLine: "/Ajax/DoBill/DeleteAcctEntries.ashx",
    item: "/Ajax/DoBill/AddInvEntries.ashx", items: "/Ajax/DoBill/GetInvEntries.ashx", deleteItem: "/Ajax/DoBill/DeleteInvEntries.ashx" };

// posts to a handler with the head's type, rate and gst (the totals' inputs), or with the whole head (whole)
function billPost(url, body, then, whole) {
    var head = document.getElementById("billHead").elements, request = new XMLHttpRequest();
    request.open("POST", url);
    request.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    request.onload = function () { then(request.responseText ? JSON.parse(request.responseText) : {}); };
    request.send(whole ? formFields(document.getElementById("billHead")) : body + "&type=" + head.type.value + "&rate=" + head.rate.value + "&gst=" + (head.gst ? head.gst.value : 0));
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
    billGrid("billLines", billUrls.lines, "", function (row) {
        return (billUrls.deleteLine ? "<a href='#' onclick='return billDelete(billUrls.deleteLine, " + row.id + ")'>delete</a> " : "") +
            (document.getElementById("billItems") ? "<a href='#' onclick='return billItems(" + row.id + ")'>items</a>" : "");
    });
    if (document.getElementById("billItems")) {
        billItems(billItemLine);
    }
}

function billAddLine() {
    // the items that follow go under the new line
    var set = document.getElementById("billLine").elements, body = formFields(document.getElementById("billLine")) + "&EntryID=" + (billItemLine = ++billLine);
    if (set.sign) {
        body += "&Amount=" + set.sign.value * set.Value.value;
    }
    return billPost(billUrls.line, body, billShow);
}

function billAddItem() {
    billItemLine = document.getElementById("billItem").elements.entryIDAcct.value;
    return billPost(billUrls.item, formFields(document.getElementById("billItem")) + (billItem < 0 ? "" : "&entryID=" + (++billItem)), billShow);
}

function billItems(line) {
    billItemLine = line;
    document.getElementById("billItem").elements.entryIDAcct.value = line;
    billGrid("billItems", billUrls.items, "itemEntryID=" + line, function (row) {
        return "<a href='#' onclick='return billDelete(billUrls.deleteItem, " + row.id + ")'>delete</a>";
    });
    return false;
}

function billDelete(url, id) {
    return billPost(url, "EntryID=" + id, billShow);
}

// a table of the lines or items: url may carry a query of its own (oper=Get)
function billGrid(table, url, query, links) {
    var parts = url.split("?");
    loadGrid(table, parts[0], (parts[1] ? parts[1] + "&" : "") + query + "&type=" + billType(), links);
}

// saves the document and opens it again (its page with ID) or shows the first error
function billSave() {
    return billPost(document.getElementById("billHead").getAttribute("action"), "", function (answer) {
        if (answer.type === "Success" && document.getElementById("billHead").elements.consign) {
            document.getElementById("billMessage").innerHTML = "Saved. <a href='#' onclick='return postFields(\"/Ajax/DoBill/ConsignToPur.ashx\", \"consignId=" +
                answer.message.returnId + "\", \"billMessage\")'>Turn it into a purchase</a>";
        } else if (answer.type === "Success") {
            window.location = window.location.pathname + "?type=" + billType() + "&ID=" + answer.message.returnId;
        } else {
            document.getElementById("billMessage").innerHTML = answer.message.Value;
        }
    }, true);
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

// shows beside the paying / receiving account (IDAcctSettle) its balance before the document's date
function billBalance() {
    var head = document.getElementById("billHead").elements, request = new XMLHttpRequest();
    if (!head.IDAcctSettle) {
        return;
    }
    request.open("GET", "/Ajax/Base/GetAccountBalance.ashx?IDAcct=" + head.IDAcctSettle.value + "&date=" + head.Date.value);
    request.onload = function () { document.getElementById("billBalance").innerHTML = "Balance " + request.responseText; };
    request.send();
}
