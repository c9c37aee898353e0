/*
 * Base page for reseller screens, run before the page builds. It sets both cultures from the
 * stored language and redirects to Main/Reseller.aspx when the session holds no positive reseller
 * ID. It then loads that reseller's account book row into Model for subclasses.
 */
using Unity;
using System;
using System.Linq;
using System.Web.UI;
using Zero.DatabaseProvider;

namespace Zero.WebHelper
{
    public class ResellerBasePage : Page
    {
        protected string language = "";
        protected TAccountBookReseller Model;

        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            var informationModel = WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            language = informationModel.GetLanguage();
            this.Page.Culture = language;
            this.Page.UICulture = language;
            long CPAID = 0;
            if (this.Session[Zero.Core.Infrastructure.SessionName.IDABReseller] != null)
            {
                long.TryParse(this.Session[Zero.Core.Infrastructure.SessionName.IDABReseller].ToString(), out CPAID);
            }
            if (CPAID <= 0)
            {
                Response.Redirect(RequestHelper.GetPath() + "Main/Reseller.aspx");
            }
            // The session value parsed above only decides the redirect; the lookup ID comes from
            // CommonInformation.
            CPAID = informationModel.GetSessionIDABReseller();
            var context = new Entities();

            // Model stays null when no row matches FIDAB.
            Model = context.TAccountBookReseller.FirstOrDefault(c => c.FIDAB==CPAID);

        }
    }
}
