<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Soft.DeleteCompany" %>
