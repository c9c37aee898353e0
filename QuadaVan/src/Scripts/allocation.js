// The allocation pages (Bill/CategoryEdit, ColorEdit, SizeEdit and the location edits).
// One stock item's quantities go to the session through the page's quantity handler as "id,qty" values
// (the inputs marked data-inv = the item, data-id = the category, colour, size or location).
function saveQty(url, idInv, idBill, messageId, isCon) {
    var inputs = document.querySelectorAll("input[data-inv='" + idInv + "']" + (isCon === undefined ? "" : "[data-con='" + isCon + "']"));
    var body = [];
    for (var i = 0; i < inputs.length; i++) {
        if (inputs[i].value !== "") {
            body.push("q" + i + "=" + encodeURIComponent(inputs[i].getAttribute("data-id") + "," + inputs[i].value));
        }
    }
    return postFields(url + "?IDInv=" + idInv + "&IDBill=" + idBill + (isCon === undefined ? "" : "&IsCon=" + isCon), body.join("&"), messageId);
}

// Posts the named fields of the fieldset boxId to the save handler; on success goes to listUrl.
function saveBill(url, boxId, messageId, listUrl) {
    return postFields(url, formFields(document.getElementById(boxId)), messageId, function (answer) {
        if (answer.type === "Success") {
            window.location = listUrl;
        }
    });
}
