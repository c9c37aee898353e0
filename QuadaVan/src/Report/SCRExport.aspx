<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.Report.SCRExport" %>
