<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.PersonalInvoice" %>
<asp:Content ContentPlaceHolderID="BillContent" runat="server"><% bool credit = false, items = false, voucher = false, tax = false; %>
<!-- #include virtual="/Bill/BillEdit.inc" --></asp:Content>
