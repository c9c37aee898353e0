namespace QuadaVan.Report
{
    public partial class TSSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
