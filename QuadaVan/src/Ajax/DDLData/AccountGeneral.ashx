<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.DDLData.AccountGeneral" %>
