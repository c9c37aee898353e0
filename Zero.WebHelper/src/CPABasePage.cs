/*
 * Sets each request's culture from the resolved language, then turns the session's CPA account
 * book ID into a loaded Model record before the rest of the page lifecycle runs. When the session
 * holds no positive ID, the request is redirected to the CPA selection page. Derived pages can
 * read Model and language once OnPreInit has run.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using Zero.DatabaseProvider;
using Zero.Core;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Unity;
using Zero.Core.Infrastructure;

namespace Zero.WebHelper
{
    public class CPABasePage : Page
    {

        protected TAccountBookCPA Model;

        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        protected string language = "";


        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);

            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            language =  commonInformation.GetLanguage();
               
                
            this.Culture = language;
            this.UICulture = language;

            // A missing session value or one that does not parse leaves the ID at 0, so it is
            // redirected; for example "abc" or "-5" both redirect.
            long accountBookCPAID = 0;
            if (Session[SessionName.IDABCPA] != null)
            {
                long.TryParse(Session[SessionName.IDABCPA].ToString(), out accountBookCPAID);
            }
            if (accountBookCPAID <= 0)
            {
                Response.Redirect(RequestHelper.GetPath() + "Main/cpa.aspx");
            }

            {

                Entities entities = new Entities();

                // Model stays null when no row has an FIDAB equal to the session ID.
                Model = entities.TAccountBookCPA.FirstOrDefault(c => c.FIDAB == accountBookCPAID);
            }


        }
    }
}
