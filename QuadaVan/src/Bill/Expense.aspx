<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.ExpenseGeneral" %>
<asp:Content ContentPlaceHolderID="BillContent" runat="server"><% bool credit = true, items = false, voucher = false, tax = true; %>
<!-- #include virtual="/Bill/BillEdit.inc" --></asp:Content>
