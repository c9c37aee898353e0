<%@ Application Language="C#" Inherits="QuadaVan.Global" %>
