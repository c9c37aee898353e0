<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.FacebookRed" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title></head>
<body><p><a href="/Main/Facebookmain.aspx">Continue</a></p></body>
</html>
