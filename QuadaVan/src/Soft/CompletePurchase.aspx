<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Soft.CompletePurchase" %>
