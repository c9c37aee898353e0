<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.Locations" %>
