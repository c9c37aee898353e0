<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.Project" %>
