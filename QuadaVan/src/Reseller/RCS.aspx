<%@ Page Language="C#" MasterPageFile="~/Shared/Reseller.Master" AutoEventWireup="true" Inherits="QuadaVan.Reseller.RCS" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Commission statement</h2>
    <style>#purchases tr > :nth-child(3), #purchases tr > :nth-child(4), #purchases tr > :nth-child(7) { display: none; }</style>
    <table id="purchases" border="1">
        <tr><th>Date</th><th>Name</th><th>Edition</th><th>Users</th><th>Currency</th><th>Amount</th><th>Status</th></tr>
    </table>
    <script>var purchasesUrl = "/Ajax/Reseller/GetPurchaseInforReseller.ashx";</script>
    <!-- #include virtual="/Shared/Purchases.inc" -->
</asp:Content>
