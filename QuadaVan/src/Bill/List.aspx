<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.List" %>
<asp:Content ContentPlaceHolderID="BillContent" runat="server"><% bool recurring = false; %>
<!-- #include virtual="/Bill/BillList.inc" --></asp:Content>
