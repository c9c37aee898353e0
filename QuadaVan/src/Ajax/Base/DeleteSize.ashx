<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.DeleteSize" %>
