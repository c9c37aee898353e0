// Sends a form to its handler and shows the answer: a list of {Key, Value, ControlName} (Key "url" = go there),
// or {result: "error", message}, or {type, message}, or {code, data}, or one {Key, Value}.
function postForm(form, messageId) {
    return postFields(form.getAttribute("action"), formFields(form), messageId);
}

// A form's named fields, url-encoded (radios and checkboxes only when checked).
function formFields(form) {
    var fields = [];
    for (var i = 0; i < form.elements.length; i++) {
        var e = form.elements[i];
        if (e.name && (e.type !== "radio" && e.type !== "checkbox" || e.checked)) {
            fields.push(encodeURIComponent(e.name) + "=" + encodeURIComponent(e.value));
        }
    }
    return fields.join("&");
}

// Posts url-encoded fields to a handler and shows its answer as postForm does; then calls done(answer), if given.
function postFields(url, body, messageId, done) {
    var request = new XMLHttpRequest();
    request.open("POST", url);
    request.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    request.onload = function () {
        var answer = JSON.parse(request.responseText);
        var message = answer.Key !== undefined ? answer : answer.message || answer.data;
        var list = answer instanceof Array ? answer : [message && message.Key !== undefined ? message : { Key: answer.result || answer.code, Value: message }];
        var texts = [];
        for (var i = 0; i < list.length; i++) {
            if (list[i].Key === "url") {
                window.location = list[i].Value;
                return;
            }
            texts.push(list[i].Value);
        }
        document.getElementById(messageId).innerHTML = texts.join("<br/>");
        if (done) {
            done(answer);
        }
    };
    request.send(body);
    return false;
}
