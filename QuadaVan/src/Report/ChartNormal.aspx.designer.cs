namespace QuadaVan.Report
{
    public partial class ChartNormal
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
