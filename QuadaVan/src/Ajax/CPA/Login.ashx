<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.CPA.Login" %>
