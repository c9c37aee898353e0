/*
 * Sets the page culture from the stored language and sends visitors without a positive reseller ID
 * in session to the alliance page. Otherwise it loads the matching reseller record into Model,
 * which is null when no row matches.
 */
using System;
using QuadaVan.CPA;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Unity;
using System.Linq;

namespace QuadaVan.Main
{
    public partial class Reseller: BaseWebPage
    {
        protected TAccountBookReseller Model;

        protected void Page_Load(object sender, EventArgs e)
        {
            var commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            Page.Culture = commonInformation.GetLanguage();
            Page.UICulture = commonInformation.GetLanguage();

            var CPAID = 0L;
            if (Session[SessionName.IDABReseller] != null)
            {
                // A value that does not parse leaves CPAID at 0, which triggers the redirect.
                long.TryParse(Session[SessionName.IDABReseller].ToString(), out CPAID);
            }
            if (CPAID <= 0)
            {
                Response.Redirect(RequestHelper.GetPath() + "Reseller/Alliance.aspx");
            }

            // The ID used for the query comes from this call, not from the value parsed above.
            CPAID = commonInformation.GetSessionIDABReseller();
            var db = new Entities();
            Model = db.TAccountBookReseller.FirstOrDefault(c => c.FIDAB == CPAID);
        }
    }
}
