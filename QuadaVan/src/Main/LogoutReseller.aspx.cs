/*
 * Clears the reseller account-book id held in session, then redirects to the reseller page under
 * the application path.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;


namespace QuadaVan.Main
{
    public class LogoutReseller : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Sets the value to an empty string; the session key itself is kept.
            this.Context.Session[SessionName.IDABReseller] = "";
            Response.Redirect(RequestHelper.GetPath() + "Main/Reseller.aspx");
        }
    }
}
