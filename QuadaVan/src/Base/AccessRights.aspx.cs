/*
 * Shows the access rights one user holds in the account book kept in session, with the user record
 * and rights list handed to the markup through Model. Page_Load sets the index URL, the site flag
 * and the font settings, then loads both lookups only for a positive id query value, otherwise
 * redirecting to the index URL.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper.ViewModels;
using Zero.Core.Model;
using Zero.WebHelper;
using Zero.Core.Services;
using System.Web;
using Unity;

namespace QuadaVan.Base
{
    public partial class AccessRights : BasePage
    {
        /// <summary>
        /// Starts empty and is always replaced with the page's own model at the end of Page_Load.
        /// </summary>
        protected AccessModel Model = new AccessModel();
        protected string IndexURL = "";
        protected bool IsWebSite;
        /// <summary>
        /// Default font and size, switched to SimSun at 12px when the WA_Language cookie is
        /// "zh-cn".
        /// </summary>
        protected string fontType = "Times New Roman";
        protected string fsize = "9px";
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation CommonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IUserService UserService = Helper.getContainer().Resolve<UserService>();
            IAccessRightService AccessRightService = Helper.getContainer().Resolve<AccessRightService>();
            IsWebSite = CommonInformation.IsWebSite();
            HttpCookie cookie = Request.Cookies.Get("WA_Language");
            if (cookie != null)
            {
                if (cookie.Value == "zh-cn")
                {
                    fontType = "SimSun";
                    fsize = "12px";
                }
            }

            // A missing id yields 0, which takes the redirect branch.
            Int64 ID = RequestHelper.GetLong("id", 0);
            long OrgID = CommonInformation.GetSessionIDAB();
            AccessModel page = new AccessModel();

            IndexURL = CommonInformation.GetIndexUrl();
            if (ID > 0)
            {
                // Both lookups pass OrgID from session, so the user and rights are read within the
                // current account book.
                page.user = UserService.GetUser(OrgID, ID);
                page.AccessRights = AccessRightService.GetAccessRights(OrgID, ID).ToList();


            }
            else
            {
                // Passing false keeps the response going, so Model is still set, to an empty model
                // with no user.
                Response.Redirect(IndexURL, false);
            }

            Model = page;
        }

    }
}
