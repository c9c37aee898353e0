<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.DeleteEmployee" %>
