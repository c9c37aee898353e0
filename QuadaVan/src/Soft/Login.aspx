<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.Login" %>
<!-- #include virtual="/Soft/Login.inc" -->
