<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.cpa_alliance" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex - <%= Resources.WebText.CPAAlliance %></title></head>
<body>
    <h2><%= Resources.WebText.CPAAlliance %></h2>
    <p>Accounting firms join the CPA Alliance to recommend DraviNex to their clients. Each firm receives a CPA code;
        clients who give it when they buy the desktop edition get a discount, and the firm follows their purchases and its
        referral commission in the CPA portal.</p>
    <p><a href="/Main/CPARegist.aspx">Register your firm</a> | <a href="/Main/cpa.aspx">CPA sign-in</a></p>
    <p><a href="/Main/Login.aspx">DraviNex home</a></p>
</body>
</html>
