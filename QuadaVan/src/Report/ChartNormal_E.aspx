<%@ Page Language="C#" AutoEventWireup="true" ContentType="image/gif" Inherits="QuadaVan.Report.ChartNormal_E" %>
