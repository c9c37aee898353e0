<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.Logout" %>
