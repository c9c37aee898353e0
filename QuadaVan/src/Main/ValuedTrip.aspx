<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.ValuedTrip" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title></head>
<body></body>
</html>
