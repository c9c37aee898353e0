<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.AccountBalance" %>
