<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.NoAccessRight" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title></head>
<body>
    <h2>No access right</h2>
    <p>Your account does not have the right to use this page.</p>
    <p><a href="<%= IndexURL %>">Home</a></p>
</body>
</html>
