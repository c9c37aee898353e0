namespace QuadaVan.Sub
{
    public partial class PayByNO
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
