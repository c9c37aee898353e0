<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.UserManual" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - User manual</title></head>
<body>
    <p><%= error %></p>
</body>
</html>
