<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.SubscribeHandle.GetUserAccount" %>
