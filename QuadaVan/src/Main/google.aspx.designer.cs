namespace QuadaVan.Main
{
    public partial class google
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm baseForm;
        protected global::System.Web.UI.WebControls.Button btnBack;
    }
}
