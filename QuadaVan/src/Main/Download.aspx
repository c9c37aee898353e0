<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.GetDownload" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Download</title></head>
<body>
    <h2>Download the desktop edition</h2>
    <ul>
    <% if (IsPersonal) { %>
        <li><a href="#" onclick="return download(0, 'p')">Personal</a></li>
    <% } else { string ed = IsStandard ? "s" : "p"; %>
        <li><a href="#" onclick="return download(1, '<%= ed %>')"><%= IsStandard ? "Standard" : "Professional" %>, 1 user</a></li>
        <li><a href="#" onclick="return download(5, '<%= ed %>')"><%= IsStandard ? "Standard" : "Professional" %>, 5 users</a></li>
    <% } %>
    </ul>
    <p id="downloadMessage"></p>
    <p><a href="/Soft/Purchase.aspx">Buy</a> | <a href="/Soft/NewActive.aspx">Activate</a></p>
    <script>
        function download(user, ed) {
            var request = new XMLHttpRequest();
            request.open("POST", "/Ajax/Main/Download.asmx");
            request.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            request.onload = function () {
                var answer = JSON.parse(request.responseText);
                if (answer.message.Key === "url") {
                    window.location = answer.message.Value + "&IDAB=<%= IDAB %>&user=" + user + "&ed=" + ed;
                } else {
                    document.getElementById("downloadMessage").innerHTML = answer.message.Value;
                }
            };
            request.send("IDAB=<%= IDAB %>");
            return false;
        }
    </script>
</body>
</html>
