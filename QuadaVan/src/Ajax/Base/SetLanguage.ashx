<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.SetLanguage" %>
