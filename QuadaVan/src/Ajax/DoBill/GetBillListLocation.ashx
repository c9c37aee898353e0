<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.DoBill.GetBillListLocation" %>
