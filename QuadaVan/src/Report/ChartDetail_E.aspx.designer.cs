namespace QuadaVan.Report
{
    public partial class ChartDetail_E
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
