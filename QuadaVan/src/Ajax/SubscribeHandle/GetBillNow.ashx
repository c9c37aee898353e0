<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.SubscribeHandle.GetBillNow" %>
