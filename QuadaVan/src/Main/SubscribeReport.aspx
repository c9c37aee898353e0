<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.SubscribeReport" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= title %></title></head>
<body>
    <h2><%= title %></h2>
    <p><%= ErrorMsg %></p>
    <p><a href="<%= indexUrl %>">Home</a></p>
</body>
</html>
