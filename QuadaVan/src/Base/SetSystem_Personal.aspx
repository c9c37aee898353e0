<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.SetSystem_Personal" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - Settings</title><script src="/Scripts/post.js"></script></head>
<body>
    <p><a href="<%= IndexURL %>">Home</a></p>
    <!-- #include virtual="/Shared/SystemForm.inc" -->
</body>
</html>
