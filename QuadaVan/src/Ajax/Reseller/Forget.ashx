<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Reseller.Forget" %>
