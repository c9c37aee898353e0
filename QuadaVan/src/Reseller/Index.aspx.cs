/*
 * Code-behind for the reseller index page; Page_Load does nothing, so the page shows only what its
 * markup defines.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Infrastructure;



namespace QuadaVan.Reseller
{
    public partial class Index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
