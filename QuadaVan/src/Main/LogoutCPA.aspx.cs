using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure;
using Zero.WebHelper;

namespace QuadaVan.Main
{
    public class LogoutCPA : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Context.Session[SessionName.IDABCPA] = "";

            Response.Redirect(RequestHelper.GetPath() + "Main/cpa.aspx");
        }
    }
}
