<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.Active" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Activation</title><script src="/Scripts/post.js"></script></head>
<body>
    <h2>Activate the desktop edition</h2>
    <form action="/Ajax/Soft/SaveActivation.ashx" onsubmit="return activate(this)">
        <p>Machine number <input type="text" name="no" value="<%= CPUID %>" readonly="readonly" size="40" /></p>
        <p>Users <input type="text" name="userno" value="<%= UserAccount %>" readonly="readonly" size="3" />
            Edition <input type="text" name="Edition" value="<%= Edition %>" readonly="readonly" size="2" />
            <input type="hidden" name="Language" value="<%= language %>" /></p>
        <p>Serial number
            <input type="text" name="first" size="5" /> - <input type="text" name="second" size="5" /> -
            <input type="text" name="third" size="5" /> - <input type="text" name="forth" size="5" /> -
            <input type="text" name="fifth" size="5" /></p>
        <p><input type="submit" value="Activate" /></p>
        <p id="activeMessage"></p>
    </form>
    <script>
        function activate(form) {
            var fields = formFields(form);
            var request = new XMLHttpRequest();
            request.open("GET", form.getAttribute("action") + "?" + fields);
            request.onload = function () {
                var answer = JSON.parse(request.responseText);
                document.getElementById("activeMessage").innerHTML = answer.Key === "Success" ? "The desktop edition is activated." : answer.message.Value;
            };
            request.send();
            return false;
        }
    </script>
</body>
</html>
