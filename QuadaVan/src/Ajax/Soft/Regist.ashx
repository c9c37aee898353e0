<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Soft.Regist" %>
