<%@ Page Language="C#" MasterPageFile="~/Shared/CPA.Master" AutoEventWireup="true" Inherits="QuadaVan.CPA.PO" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Purchase orders of the buyers you referred</h2>
    <style>#purchases tr > :nth-child(n+7) { display: none; }</style>
    <table id="purchases" border="1">
        <tr><th>Date</th><th>Name</th><th>Edition</th><th>Users</th><th>Currency</th><th>Amount</th><th>Discount</th><th>Net</th><th>Overdue discount</th><th>Total</th><th>Paid by the 15th</th><th>Paid after</th><th></th><th></th></tr>
    </table>
    <script>var purchasesUrl = "/Ajax/CPA/GetPurchaseInfor.ashx";</script>
    <!-- #include virtual="/Shared/Purchases.inc" -->
</asp:Content>
