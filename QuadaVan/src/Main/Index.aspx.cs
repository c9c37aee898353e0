/*
 * Builds the reseller index page: each load sets the page culture from the shared language
 * setting, picks display fonts from the "WA_Language" cookie, and reads the reseller id from
 * session. Without a positive id the visitor is sent to the reseller page; otherwise the matching
 * account-book record is loaded into Model for the page to show.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Unity;
namespace QuadaVan.Main
{
    public class Reseller_Index : System.Web.UI.Page
    {
        /// <summary>
        /// These defaults stay in place unless the cookie is exactly "zh-cn" or "zh-hk".
        /// </summary>
        protected string fontType = "Times New Roman";
        protected string fsize = "9px";
        protected string regfsize = "12px";
        protected string fontTypecpa = "Arial";
        protected string fsizecpa = "12px";

        /// <summary>
        /// Stays null when no record matches the session id.
        /// </summary>
        protected TAccountBookReseller Model;

        /// <summary>
        /// Page_Load事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            var commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            this.Page.Culture = commonInformation.GetLanguage();
            this.Page.UICulture = commonInformation.GetLanguage();
            HttpCookie langCookie = Request.Cookies.Get("WA_Language");
            if (langCookie != null)
            {
                if (langCookie.Value == "zh-cn")
                {
                    fontType = "SimSun";
                    fsize = "12px";
                    regfsize = "12px";
                    fontTypecpa = "新細明體";
                    fsizecpa = "12px";
                }
                // For "zh-hk" only the cpa font pair changes, so the other fonts keep their
                // defaults.
                if (langCookie.Value == "zh-hk") {
                    fontTypecpa = "新細明體";
                    fsizecpa = "12px";
                }
            }

            // Stays 0 when the session value is missing or not a number, which leads to the
            // redirect below.
            var cpaid = 0L;
            if (Session[SessionName.IDABReseller] != null)
            {
                long.TryParse(Session[SessionName.IDABReseller].ToString(), out cpaid);
            }

            if (cpaid <= 0)
            {
                // Response.Redirect with only a URL ends the response by default, so the lookup
                // below does not run.
                Response.Redirect(RequestHelper.GetPath() + "Main/Reseller.aspx");
            }

            var dc = new Entities();           
            Model = dc.TAccountBookReseller.FirstOrDefault(c => c.FIDAB == cpaid);
        }
    }
}
