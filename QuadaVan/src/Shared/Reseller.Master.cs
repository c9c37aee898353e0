/*
 * Sets the page culture from the configured language, requires a positive reseller ID in the
 * session and redirects to the reseller alliance page when it is missing, zero or unparsable, then
 * loads the matching reseller account-book record into Model for content pages to use.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Shared {
    /// <summary>
    /// Portal master page
    /// </summary>
    public class ResellerPage : System.Web.UI.MasterPage {
        protected ContentPlaceHolder head;
        protected ContentPlaceHolder ContentPlaceHolder1;
        protected TAccountBookReseller Model;

        protected void Page_Load(object sender, EventArgs e) {
            var provider = Helper.getContainer().Resolve<CommonInformation>();
            Page.Culture = provider.GetLanguage();
            Page.UICulture = provider.GetLanguage();

            var CPAID = 0L;
            if (Session[SessionName.IDABReseller] != null) {
                long.TryParse(Session[SessionName.IDABReseller].ToString(), out CPAID);
            }
            // Response.Redirect with a single argument ends the current response, so the lookup
            // below runs only when a session ID was found.
            if (CPAID <= 0) {
                Response.Redirect(RequestHelper.GetPath() + "Reseller/Alliance.aspx");
            }

            // The provider's value replaces the ID parsed from the session, and Model stays null
            // when no record has that FIDAB.
            CPAID = provider.GetSessionIDABReseller();
            var db = new Entities();
            this.Model = db.TAccountBookReseller.FirstOrDefault(c => c.FIDAB == CPAID);
        }
    }
}
