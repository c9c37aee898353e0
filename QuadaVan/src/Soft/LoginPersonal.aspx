<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.LoginPersonal" %>
<!-- #include virtual="/Soft/Login.inc" -->
