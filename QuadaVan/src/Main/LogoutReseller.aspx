<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Main.LogoutReseller" %>
