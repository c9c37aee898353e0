<%@ Page Language="C#" MasterPageFile="~/Shared/CPA.Master" AutoEventWireup="true" Inherits="QuadaVan.CPA.Infor" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Profile</h2>
    <form action="/Ajax/CPA/SaveInfor.ashx" onsubmit="return postForm(this, 'inforMessage')">
        <p><%= Resources.WebText.CPACode %>: <%= Model.FNO %> (buyers give it when they purchase)</p>
        <p><%= Resources.WebText.CPAFirmName %> <input type="text" name="txtCompanyNO" value="<%= HttpUtility.HtmlAttributeEncode(Model.FName) %>" /></p>
        <p>E-mail <input type="text" name="txtEmail" value="<%= HttpUtility.HtmlAttributeEncode(Model.FEmail) %>" /></p>
        <p>Old password <input type="password" name="txtOldPassword" /></p>
        <p>New password <input type="password" name="txtNewPassword" /> Retype <input type="password" name="txtConPassword" /></p>
        <p><input type="submit" value="Save" /></p>
        <p id="inforMessage"></p>
    </form>
</asp:Content>
