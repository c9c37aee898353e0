<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Paypal.SetSubscribe" %>
