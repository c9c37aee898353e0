<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.ConsignmentLocationEdit" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="Zero.DatabaseProvider" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="/Scripts/post.js"></script><script src="/Scripts/allocation.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="BillContent" runat="server">
    <% bool own = true, consignIn = false, ordinaryOnly = true; string listType = "SimpleLocation"; %>
    <!-- #include virtual="/Bill/LocationAllocation.inc" -->
</asp:Content>
