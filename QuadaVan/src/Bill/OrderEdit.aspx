<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.OrderEdit" %>
<asp:Content ContentPlaceHolderID="BillContent" runat="server"><% bool credit = true, items = true, voucher = false, tax = true; %>
<!-- #include virtual="/Bill/BillEdit.inc" --></asp:Content>
