<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.BLExport_P" %>
