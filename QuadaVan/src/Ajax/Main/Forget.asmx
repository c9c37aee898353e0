<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Main.Forget" %>
