<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zero.WebHelper.BasePage" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title></head>
<body style="font-family: Arial; font-size: 12px;">
    <p>
        <%= Session[Zero.Core.Infrastructure.SessionName.CompanyName] %> |
        <%= Session[Zero.Core.Infrastructure.SessionName.UserName] %> |
        <a href="/Main/Logout.aspx">Sign out</a>
    </p>
    <h3>Personal accounts</h3>
    <ul>
        <li><a href="/Bill/PersonalExpense.aspx">Personal expenses</a></li>
        <li><a href="/Bill/PersonalInvoice.aspx">Salary or income</a></li>
        <li><a href="/Bill/PersonalVoucher.aspx">Other recordings</a></li>
    </ul>
</body>
</html>
