<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Paypal.PurchaseSoft" %>
