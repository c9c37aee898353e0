<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.SaveEmployee" %>
