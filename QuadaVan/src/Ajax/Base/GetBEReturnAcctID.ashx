<%@ WebHandler Language="C#" Class="QuadaVan.Ajax.Base.GetBEReturnAcctID" %>
