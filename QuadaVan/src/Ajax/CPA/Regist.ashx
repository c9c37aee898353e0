<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.CPA.Regist" %>
