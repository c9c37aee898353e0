/*
 * Every request is redirected: to Main/Login.aspx when CommonInformation reports website mode,
 * otherwise to Soft/List.aspx, so this page never renders anything itself.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Unity;
using Zero.WebHelper;

namespace QuadaVan
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The service comes from Helper's container on each request, and only its IsWebSite
            // flag is used here.
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            if (commonInformation.IsWebSite())
            {
                Response.Redirect(RequestHelper.GetPath() + "Main/Login.aspx");
            }
            else
            {
                Response.Redirect(RequestHelper.GetPath() + "Soft/List.aspx");
            }
            
        }
    }
}
