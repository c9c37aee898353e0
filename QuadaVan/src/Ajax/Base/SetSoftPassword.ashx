<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.SetSoftPassword" %>
