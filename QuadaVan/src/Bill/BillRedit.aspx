<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuadaVan.BillPage.BillRedit" %>
<!DOCTYPE html>
<html><head><title>DraviNex</title></head><body><p><a href="/Main/Index.aspx">Home</a></p></body></html>
