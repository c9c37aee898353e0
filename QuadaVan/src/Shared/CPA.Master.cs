/*
 * Sets the page culture from the shared language setting, then reads the CPA account-book id from
 * session. A missing, non-numeric or non-positive id sends the user to the alliance page.
 * Otherwise it loads the matching TAccountBookCPA row into Model for the markup.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.DatabaseProvider;
using Unity;

namespace QuadaVan.Shared
{
    public partial class CPAPage : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Stays null when no row has a matching FIDAB.
        /// </summary>
        protected TAccountBookCPA Model = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation CommonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            Page.Culture = CommonInformation.GetLanguage();
            Page.UICulture = CommonInformation.GetLanguage();

            long idcpa = 0;
            if (Session[SessionName.IDABCPA] != null)
                Int64.TryParse(Session[SessionName.IDABCPA].ToString(), out idcpa);
            if (idcpa <= 0)
            {
                // The one-argument Redirect ends the response, so the lookup below runs only for a
                // positive id.
                Response.Redirect(RequestHelper.GetPath() + "Main/cpa_alliance.aspx");
            }
            Entities context = new Entities();
            Model = context.TAccountBookCPA.FirstOrDefault(c => c.FIDAB == idcpa);
        }
    }
}
