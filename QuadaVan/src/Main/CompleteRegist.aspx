<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.CompleteRegist" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title></head>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>
