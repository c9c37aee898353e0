<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.SaveAccount" %>
