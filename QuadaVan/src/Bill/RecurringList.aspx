<%@ Page Language="C#" MasterPageFile="~/Torvelix/Net/Web/Views/Shared/Bill.Master" AutoEventWireup="true" Inherits="QuadaVan.BillPage.RecurringList" %>
<asp:Content ContentPlaceHolderID="BillContent" runat="server"><% bool recurring = true; %>
<!-- #include virtual="/Bill/BillList.inc" --></asp:Content>
