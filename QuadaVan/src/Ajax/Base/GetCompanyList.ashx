<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.GetCompanyList" %>
