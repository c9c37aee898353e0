<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zero.WebHelper.BasePage" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title><script src="/Scripts/post.js"></script></head>
<body style="font-family: Arial; font-size: 12px;">
    <p>
        <%= Session[Zero.Core.Infrastructure.SessionName.CompanyName] %> |
        <%= Session[Zero.Core.Infrastructure.SessionName.UserName] %> |
        <a href="/Main/Logout.aspx">Sign out</a>
    </p>
    <h3>Items and settings</h3>
    <ul>
        <li><a href="/Base/PersonalItemList.aspx">Personal items</a></li>
        <li><a href="/Base/SetSystem_Personal.aspx">Settings</a></li>
    </ul>
    <h3>Personal accounts</h3>
    <ul>
        <li><a href="/Bill/PersonalExpense.aspx">Personal expenses</a></li>
        <li><a href="/Bill/PersonalInvoice.aspx">Salary or income</a></li>
        <li><a href="/Bill/PersonalVoucher.aspx">Other recordings</a></li>
    </ul>
    <h3>Reports</h3>
    <ul>
    </ul>
    <h3>Subscriptions</h3>
    <ul>
        <li><a href="#" onclick="return postFields('/Ajax/SubscribeHandle/SaveTrial.ashx', '', 'menuMessage')">Start the free 3-month trial</a></li>
    </ul>
    <p id="menuMessage"></p>
</body>
</html>
