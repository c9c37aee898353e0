namespace QuadaVan.Report
{
    public partial class ChartNormal_E
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
