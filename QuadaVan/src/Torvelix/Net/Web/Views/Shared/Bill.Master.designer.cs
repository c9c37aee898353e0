namespace Torvelix.Net.Web.Views.Shared
{
    public partial class Bill
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.WebControls.Label lbTitle;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder BillContent;
    }
}
