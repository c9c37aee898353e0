<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.Error" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title></head>
<body>
    <h2>Error</h2>
    <p>Sorry, something went wrong. <a href="/Main/Login.aspx">Back to the start</a></p>
</body>
</html>
