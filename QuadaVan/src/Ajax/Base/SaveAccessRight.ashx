<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.SaveAccessRight" %>
