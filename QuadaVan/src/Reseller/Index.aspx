<%@ Page Language="C#" MasterPageFile="~/Shared/Reseller.Master" AutoEventWireup="true" Inherits="QuadaVan.Main.Reseller_Index" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2 style="font-family: <%= fontTypecpa %>;">Welcome, <%= Model.FContact ?? Model.FName %></h2>
    <p style="font-size: <%= fsizecpa %>;"><%= Resources.InventoryText.ResellerCode %>: <b><%= Model.FNO %></b>. Buyers give this code when they purchase the desktop edition;
        their orders appear under <a href="/Reseller/POStatus.aspx">Order status</a> once the serial number is issued.</p>
    <ul>
        <li><a href="/Reseller/Infor.aspx">Your profile and password</a></li>
        <li><a href="/Reseller/POStatus.aspx">Order status</a></li>
        <li><a href="/Reseller/RCS.aspx">Commission statement</a></li>
    </ul>
</asp:Content>
