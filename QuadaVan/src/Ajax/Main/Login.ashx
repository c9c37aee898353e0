<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Main.Login" %>
