/*
 * Before each derived page initializes, it checks the session ID from shared common information,
 * sends users without one to the logout page, and applies the stored language as the page culture.
 */
namespace Zero.WebHelper
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Unity;


    public class BasePage : System.Web.UI.Page
    {
        protected void Page_Unload(object sender, EventArgs e)
        {
            

        }

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            long sessionID = commonInformation.GetSessionIDAB();
            if (sessionID <= 0)
            {

                // The single-argument redirect ends the response, so the culture lines below run
                // only for a valid session.
                Response.Redirect(
                                    RequestHelper.GetPath() + "Main/Logout.aspx"
                                  );
            }
            string lang = commonInformation.GetLanguage();
            // Culture drives number and date formatting, while UICulture drives resource lookup.
            this.Culture = lang;
            this.UICulture = lang;
        }
    }
}
