<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.GetAccountBalance" %>
