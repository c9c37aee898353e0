<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.CPA.Forget" %>
