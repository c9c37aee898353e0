<%@ Page Language="C#" MasterPageFile="~/Shared/Reseller.Master" AutoEventWireup="true" Inherits="QuadaVan.Reseller.Infor" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Profile</h2>
    <form action="/Ajax/Reseller/SaveInfor.ashx" onsubmit="return postForm(this, 'inforMessage')">
        <p><%= Resources.InventoryText.ResellerFirmName %> <input type="text" name="txtCompanyNO" value="<%= HttpUtility.HtmlAttributeEncode(Model.FName) %>" /></p>
        <p>Contact person <input type="text" name="txtContactPerson" value="<%= HttpUtility.HtmlAttributeEncode(Model.FContact) %>" />
            Telephone <input type="text" name="txtContact" value="<%= HttpUtility.HtmlAttributeEncode(Model.FContactNO) %>" /></p>
        <p>E-mail <input type="text" name="txtEmail" value="<%= HttpUtility.HtmlAttributeEncode(Model.FEmail) %>" />
            PayPal e-mail <input type="text" name="txtPaypleEmail" value="<%= HttpUtility.HtmlAttributeEncode(Model.FPayEmail) %>" /></p>
        <p>CPA firm <label><input type="radio" name="cheCPAFirm" value="y" <%= Model.FCpafirm == "y" ? "checked=\"checked\"" : "" %> /> yes</label>
            <label><input type="radio" name="cheCPAFirm" value="n" <%= Model.FCpafirm == "y" ? "" : "checked=\"checked\"" %> /> no</label>
            Membership no. <input type="text" name="txtMembershipNo" value="<%= HttpUtility.HtmlAttributeEncode(Model.FMembershipNo) %>" />
            Professional body <input type="text" name="txtPASJ" value="<%= HttpUtility.HtmlAttributeEncode(Model.FPASJ) %>" /></p>
        <p>Country <input type="text" name="ddlFlag" value="<%= HttpUtility.HtmlAttributeEncode(Model.FCountry) %>" />
            Industry <input type="text" name="ddlIndustry" value="<%= HttpUtility.HtmlAttributeEncode(Model.FIndustry) %>" />
            Other <input type="text" name="txtOtherIndus" value="<%= HttpUtility.HtmlAttributeEncode(Model.FOtherIndus) %>" /></p>
        <p>Old password <input type="password" name="txtOldPassword" /></p>
        <p>New password <input type="password" name="txtNewPassword" /> Retype <input type="password" name="txtConPassword" /></p>
        <p><input type="submit" value="Save" /></p>
        <p id="inforMessage"></p>
    </form>
</asp:Content>
