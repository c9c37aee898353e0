<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.PersonalVoucher" %>
<asp:Content ContentPlaceHolderID="BillContent" runat="server"><% bool credit = false, items = false, voucher = true, tax = false; %>
<!-- #include virtual="/Bill/BillEdit.inc" --></asp:Content>
