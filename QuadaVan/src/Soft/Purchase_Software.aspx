<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.Purchase_Software" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Order</title><script src="/Scripts/post.js"></script></head>
<body>
    <h2>Order the desktop edition</h2>
    <form id="order" action="/Ajax/Soft/SavePurchase.ashx" onsubmit="return order(this)">
        <p>Edition <select name="Edition"><option value="P">Professional</option><option value="S">Standard</option></select>
            Users <select name="userCount"><option>1</option><option>5</option></select></p>
        <p>Company name <input type="text" name="txtName" /></p>
        <p>Address <input type="text" name="txtAddr" /></p>
        <p>Contact person <input type="text" name="txtConPer" /> Telephone <input type="text" name="txtConNO" /></p>
        <p>E-mail <input type="text" name="txtEmail" /> Country <input type="text" name="ddlCountry" /></p>
        <p>Amount <input type="text" name="txtAmount" /> <input type="text" name="ddlCurrency" value="USD" size="4" /></p>
        <p>Referred by <select name="IsCPA"><option value="0">CPA firm</option><option value="2">Reseller</option></select> no. <input type="text" name="CPANO" /></p>
        <p><input type="submit" value="Pay with PayPal" /></p>
        <p id="orderMessage"></p>
    </form>
    <script>
        var form = document.getElementById("order");
        form.elements["Edition"].value = "<%= Request.QueryString["Edition"] == "S" ? "S" : "P" %>";
        form.elements["userCount"].value = "<%= Request.QueryString["user"] == "5" ? "5" : "1" %>";
        function order(form) {
            var fields = formFields(form);
            var request = new XMLHttpRequest();
            request.open("POST", form.getAttribute("action"));
            request.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            request.onload = function () {
                var answer = JSON.parse(request.responseText);
                if (answer.state !== "Success") {
                    document.getElementById("orderMessage").innerHTML = answer.data;
                    return;
                }
                window.location = "/Soft/Paypal.aspx?id=" + answer.value + "&" + fields;
            };
            request.send(fields);
            return false;
        }
    </script>
</body>
</html>
