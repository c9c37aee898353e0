<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Sub.ExportUser" %>
