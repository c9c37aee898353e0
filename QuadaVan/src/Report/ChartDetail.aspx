<%@ Page Language="C#" AutoEventWireup="true" ContentType="image/gif" Inherits="QuadaVan.Report.ChartDetail" %>
