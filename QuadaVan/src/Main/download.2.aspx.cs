/*
 * Redirects each download request to a file on the configured official site, choosing the file
 * from the user and Edition query values. The target URL is the OfficalSite app setting, then
 * "/download/", then a file name taken from the CFText resources.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using Unity;
using Zero.Core;
using Zero.WebHelper;

namespace QuadaVan.Main
{
    public partial class download : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing user defaults to "1" and a missing Edition to "P", so a bare request gets
            // the one-user Professional file.
            string user = RequestHelper.GetString("user", "1");
            string Edition = RequestHelper.GetString("Edition", "P");
            string fileName = "Professional";
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            string language = commonInformation.GetLanguage();
            if (Edition == "S")
            {
                fileName = "Standard";
            }
            // Only "1" and "5" select edition-specific files; any other user value, such as "3",
            // gets the personal file whatever the Edition. Edition matching is case-sensitive, so
            // "s" is treated as Professional.
            if (user == "1")
            {
                if (Edition == "S")
                {
                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + Resources.CFText.File_S_1);
                }
                else
                {
                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + Resources.CFText.File_P_1);
                }
            }
            else if (user == "5")
            {
                if (Edition == "S")
                {
                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + Resources.CFText.File_S_5);
                }
                else
                {
                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + Resources.CFText.File_P_5);
                }
            }
            else
            {
                Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + Resources.CFText.File_Personal);
            }
        }
    }
}
