/*
 * Prepares flags and font settings for bill views. It sets the culture from the shared language
 * setting and picks SimSun at 12px when the WA_Language cookie is exactly "zh-cn". It reads the
 * index URL and the session account-book id, and a non-positive id starts a redirect to the logout
 * page. Because that Redirect passes false, the method keeps running. It then loads the account
 * book to flag personal books and to turn on ShowTax when the book's country has city entries.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Unity;

namespace Torvelix.Net.Web.Views.Shared
{
    public partial class Bill : System.Web.UI.MasterPage
    {
        protected bool IsWebSite = false;
        protected string IndexURL = "";
        protected bool IsPersonal = false;
        protected bool ShowTax = false;
        protected string fontType = "Arial";
        protected string fsize = "9px";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The language setting assigned below replaces this value.
            Page.Culture = "zh-HK";
            Zero.WebHelper.ICommonInformation CommonInformation = Zero.WebHelper.Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();
            Zero.Core.Services.IAccountBookService accountBook = Zero.WebHelper.Helper.getContainer().Resolve<Zero.Core.Services.AccountBookService>();
            Page.Culture = CommonInformation.GetLanguage();
            Page.UICulture = CommonInformation.GetLanguage();
            System.Web.HttpCookie _cookieLocaltion = Request.Cookies.Get("WA_Language");
            // The comparison is case-sensitive, so "zh-CN" keeps Arial at 9px.
            if (_cookieLocaltion != null && _cookieLocaltion.Value == "zh-cn")
            {
                fontType = "SimSun";
                fsize = "12px";
            }
            IndexURL = CommonInformation.GetIndexUrl();
            
            long idab = CommonInformation.GetSessionIDAB();
            if (idab <= 0)
            {
                Response.Redirect(Zero.WebHelper.RequestHelper.GetPath() + "Main/Logout.aspx", false);
            }
            IsWebSite = CommonInformation.IsWebSite();
            // This also runs when the id was not positive, so the null checks below cover a book
            // that was not found.
            Zero.Core.Model.AccountBook accountbook = accountBook.GetAccountBookByIDAB(idab);
            if (accountbook!=null && accountbook.Cpafirm == "p")
            {
                IsPersonal = true;
            }
            if (accountbook != null)
            {
                string country = accountbook.Country;
                var cites = accountBook.GetCities(country).ToList();
                // ShowTax becomes true only when GetCities returns at least one entry for the
                // book's country.
                if (cites != null & cites.Count > 0)
                    ShowTax = true;
            }
        }
    }
}
