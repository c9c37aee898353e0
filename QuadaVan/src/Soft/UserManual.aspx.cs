/*
 * Redirects to the user manual on the configured site, choosing the file by edition. If the
 * machine reports no internet connection, it sets an error message instead.
 */
using System;
using System.Configuration; 
using System.Web;
using System.Web.UI;
using Unity;
using QuadaVan;
using Zero.WebHelper;

namespace QuadaVan.Soft
{
    public class UserManual : System.Web.UI.Page
    {
        protected string error = "";      
        /// <summary>
        /// Windows API call that reports whether the machine has a connection. It writes connection
        /// flags to the out value, and its reserved argument must be 0.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            string HomelandID = commonInformation.GetLanguage();

            int i = 0;
            bool IsConnect = InternetGetConnectedState(out i, 0);
            if (IsConnect)
            {
                string Edition = RequestHelper.GetString("Edition", "P");
                // Only "S" picks the alternate manual; any other value, including the default "P",
                // gets the standard one.
                if (Edition == "S")
                {
                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/WorldUpload/" + Resources.CFText.File_UserManual_S);
                }
                else
                {
                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/WorldUpload/" + Resources.CFText.File_UserManual);
                }
            }
            else
            {
                // The markup shows this text, since no redirect happens on this path.
                error = Resources.WebText.MsgNoInternet; 
            }
        }
    }
}
