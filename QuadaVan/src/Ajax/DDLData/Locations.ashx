<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.DDLData.Locations" %>
