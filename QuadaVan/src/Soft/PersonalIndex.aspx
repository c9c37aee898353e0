<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zero.WebHelper.BasePage" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title><script src="/Scripts/post.js"></script></head>
<body style="font-family: Arial; font-size: 12px;">
    <p>
        <%= Session[Zero.Core.Infrastructure.SessionName.CompanyName] %> |
        <%= Session[Zero.Core.Infrastructure.SessionName.Email] %> |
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
        <li><a href="/Report/BLSearch_P.aspx">Bank balances</a></li>
        <li><form method="get" action="/Report/PL_P.aspx">Monthly status: year <input name="year" value="<%= DateTime.Now.Year %>" size="4" /> month <input name="month" value="<%= DateTime.Now.Month %>" size="2" />
            <input type="submit" value="Show" /> (comparison, detail by item and export from there)</form></li>
    </ul>
    <h3>Subscriptions</h3>
    <ul>
        <li><a href="#" onclick="return postFields('/Ajax/SubscribeHandle/SaveTrial.ashx', '', 'menuMessage')">Start the free 3-month trial</a></li>
    </ul>
    <p id="menuMessage"></p>
</body>
</html>
