<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.PLExport_P" %>
