<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Base.PersonalItemEdit" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= title %></title><script src="/Scripts/post.js"></script><script src="/Scripts/grid.js"></script></head>
<body>
    <p><a href="/Base/PersonalItemList.aspx">Personal items</a></p>
    <h2><%= title %></h2>
    <!-- #include virtual="/Shared/AccountForm.inc" -->
</body>
</html>
