<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.CPA.SaveInfor" %>
