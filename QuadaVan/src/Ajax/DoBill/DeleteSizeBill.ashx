<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.DoBill.DeleteSizeBill" %>
