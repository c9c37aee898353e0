<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.DoBill.SaveBill" %>
