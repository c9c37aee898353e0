<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.DeleteFiles" %>
