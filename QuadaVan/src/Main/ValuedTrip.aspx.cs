/*
 * Signs a visitor in automatically as one of three configured accounts, chosen by the IsPersonal
 * and IsStandard query values, without a login form. Page_Load reads that account's email and
 * password from AppSettings, then looks up the matching user, its user account and its account
 * book, and copies their fields into Session. SetLoginTime then stores the previous login time and
 * records a new login, after which the browser goes to the index page. Any exception along the way
 * sends the browser to the login page instead.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Unity;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.Core;
using Zero.Core.Infrastructure;
using System.Configuration;

namespace QuadaVan.Main
{
    public partial class ValuedTrip : System.Web.UI.Page
    {
        /// <summary>
        /// 公共属性
        /// </summary>
        private ICommonInformation commonInformation;
        private ICurrencyService currencyService;
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                currencyService = Helper.getContainer().Resolve<CurrencyService>();
                commonInformation = Helper.getContainer().Resolve<CommonInformation>();
                string user = System.Configuration.ConfigurationManager.AppSettings["VTUser"].ToString();
                string password = System.Configuration.ConfigurationManager.AppSettings["VTPassword"].ToString();
                int IsPersonal = RequestHelper.GetInt("IsPersonal",0);
                // If both flags are 1, the standard account wins because its check runs second;
                // any other value keeps the default VT account.
                int IsStandard = RequestHelper.GetInt("IsStandard", 0);
                if (IsPersonal == 1)
                {
                    user = System.Configuration.ConfigurationManager.AppSettings["VTPersonalUser"].ToString();
                    password = System.Configuration.ConfigurationManager.AppSettings["VTPersonalPassword"].ToString();
                }
                if (IsStandard == 1)
                {
                    user = System.Configuration.ConfigurationManager.AppSettings["VTStandardUser"].ToString();
                    password = System.Configuration.ConfigurationManager.AppSettings["VTStandardPassword"].ToString();
                }
                var ent = new Entities();
                // First throws when no row matches, so wrong configured credentials end in the
                // catch and the login page.
                var model = ent.TUser.First(a => a.FEmail == user && a.FPassword == password);
                var modelUserAccount = ent.TUserAccount.First(a => a.FIDUser == model.FIDUser );
                var accountBook = ent.TAccountBook.First(a => a.FIDAB == modelUserAccount.FIDAB);
                Session[SessionName.IDAB] = modelUserAccount.FIDAB;
                Session[SessionName.UserNO] = model.FNO;
                Session[SessionName.UserName] = model.FLastName;
                Session[SessionName.IsAdmin] = modelUserAccount.FIsAdmin;
                Session[SessionName.IDUser] = modelUserAccount.FIDUser;
                // This value is set again by SetLoginTime, which replaces it with the previous
                // login date when one exists.
                Session[SessionName.LoginTime] = DateTime.Now;
                Session[SessionName.CompanyName] = accountBook.FName;
                Session[SessionName.CountryName] = accountBook.FCountry;

                Session["IsShowPurchaseSoft"] = commonInformation.IsShowPurchaseSoft();
                Session["remainDay"] = commonInformation.GetRemainDay();
                // An account book with no system currency leaves an empty currency name rather
                // than null.
                if (currencyService.GetSystemCurrency(modelUserAccount.FIDAB) != null)
                {
                    Session[SessionName.CurrencyName] = currencyService.GetSystemCurrency(modelUserAccount.FIDAB).Cur;
                }
                else
                {
                    Session[SessionName.CurrencyName] = "";
                }
                SetLoginTime(modelUserAccount.FIDAB, modelUserAccount.FIDUser);
                Session[SessionName.Email] = user;
                // Passing false ends the request without throwing, so this redirect does not fall
                // into the catch below.
                Response.Redirect(commonInformation.GetIndexUrl(), false);
            }
            catch (Exception)
            {
                Response.Redirect("/Main/Login.aspx");
            }


        }


        /// <summary>
        /// 设置登录时间
        /// </summary>
        /// <param name="IDAB"></param>
        /// <param name="IDUser"></param>
        private void SetLoginTime(long IDAB, long IDUser)
        {
            Session[SessionName.LoginTime] = DateTime.Now;
            var ent = new Entities();
            // This query runs before the new record is added, so it finds the prior login rather
            // than the current one; on a first login the session keeps the current time.
            var m = ent.TOperate.Where(c => c.FIDAB == IDAB && c.FIDUser == IDUser && c.FType == "Login").OrderByDescending(c => c.FDate).FirstOrDefault();
            if (m != null)
            {
               Session[SessionName.LoginTime] = m.FDate;             
            }
            m = new TOperate();
            m.FIDAB = IDAB;
            m.FIDUser = IDUser;
            m.FType = "Login";
            m.FDate = DateTime.Now;
            m.FDesc = "";
            ent.AddToTOperate(m);
            ent.SaveChanges();
        }

    }
}
