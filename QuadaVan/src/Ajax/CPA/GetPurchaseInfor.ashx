<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.CPA.GetPurchaseInfor" %>
