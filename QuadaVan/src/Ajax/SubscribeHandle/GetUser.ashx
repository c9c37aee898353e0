<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.SubscribeHandle.GetUser" %>
