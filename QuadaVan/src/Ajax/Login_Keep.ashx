<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Login" %>
