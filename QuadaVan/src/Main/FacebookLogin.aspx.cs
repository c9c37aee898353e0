/*
 * Prepares the Facebook login page by choosing font settings from the language cookie, restoring a
 * remembered login from cookies, and loading the CPA and reseller account books for the markup.
 * When the Keep cookie is set and Helper.IsKeepToken accepts the stored IDAB and IDUser, the
 * session is filled with the user's account and currency values and the request is redirected to
 * GetIndexUrl, which ends the page. Otherwise Page_Load goes on to look up Model and Data with the
 * IDs that CommonInformation returns for the session, and either of them may stay null.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Unity;
using Zero.Core.Services;
using Zero.Core.Model;
using System.Data.Entity.Core.Objects;

namespace QuadaVan.Main
{
    public partial class FacebookLogin : BaseWebPage
    {
        /// <summary>
        /// These are the defaults for non-Chinese visitors. They are protected so the .aspx markup,
        /// which derives from this class, can read them, and Page_Load overwrites them for zh-cn.
        /// </summary>
        protected string fontType = "Times New Roman";
        protected string fsize = "9px";
        protected string regfsize = "12px";
        private Unity.IUnityContainer container = new UnityContainer();
        private ICurrencyService currencyService;
        private ISubscribeService subscribeService;
        private IUserService userService;
        private IAccountBookService accountBookService;
        private ICommonInformation commonInformation;
        /// <summary>
        /// Model and Data are the CPA and reseller account-book rows matched by FIDAB, and
        /// FirstOrDefault leaves each one null when no row matches.
        /// </summary>
        protected TAccountBookCPA Model;
        protected TAccountBookReseller Data;
        protected void Page_Load(object sender, EventArgs e)
        {
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            this.commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            subscribeService = Helper.getContainer().Resolve<SubscribeService>();
            userService = Helper.getContainer().Resolve<UserService>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();

            #region
            long CPAcompanyID = 0;
            long resellerID = 0;
            HttpCookie cookie = Request.Cookies.Get("WA_Language");
            // Only the exact value zh-cn switches to SimSun with 12px sizes, while a missing
            // cookie or any other value keeps the defaults.
            if (cookie != null && cookie.Value == "zh-cn")
            {
                fontType = "SimSun";
                fsize = "12px";
                regfsize = "12px";
            }
            //如果记住用户名
            cookie = Request.Cookies.Get("Keep");
            long iDAB = 0L;
            long iDUser = 0L;
            // For a remembered login the cookie must equal yes, and both ID cookies must parse to
            // positive numbers. TryParse leaves 0 on bad or missing input, so the check below then
            // skips the restore.
            if (cookie != null && cookie.Value == "yes")
            {
                cookie = Request.Cookies.Get("IDAB");
                if (cookie != null)
                {
                    long.TryParse(cookie.Value, out iDAB);
                }

                cookie = Request.Cookies.Get("IDUser");
                if (cookie != null)
                {
                    long.TryParse(cookie.Value, out iDUser);
                }

                //获取账户和用户名
                if (iDAB > 0 && iDUser > 0)
                {
                    User user = userService.GetUser(iDAB, iDUser);
                    // The cookies alone are not enough, because IsKeepToken must also accept the
                    // request for this user before any session value is written.
                    if (Helper.IsKeepToken(Request, iDAB, iDUser, user))
                    {
                        AccountBook accountBook = accountBookService.GetAccountBookByIDAB(iDAB);
                        this.Session[SessionName.IDAB] = iDAB;
                        this.Session[SessionName.IsAdmin] = user.IsAdmin;
                        this.Session[SessionName.IDUser] = iDUser;
                        this.Session[SessionName.UserNO] = user.NO;
                        this.Session[SessionName.UserName] = user.LastName;
                        // Outside website mode, UserName holds the whole User object instead of
                        // the last name.
                        if (!commonInformation.IsWebSite())
                        {
                            this.Session[SessionName.UserName] = user;
                        }
                        this.Session[SessionName.CompanyName] = accountBook.Name;
                        this.Session[SessionName.CountryName] = accountBook.Country;
                        // A missing system currency is stored as an empty string, so CurrencyName
                        // is set in both cases.
                        Currency currency = currencyService.GetSystemCurrency(iDAB);
                        if (currency != null)
                        {
                            this.Session[SessionName.CurrencyName] = currency.Cur;
                        }
                        else
                        {
                            this.Session[SessionName.CurrencyName] = "";
                        }
                        this.Session[SessionName.LoginTime] = DateTime.Now;
                        this.Session[SessionName.Email] = user.Email;

                        this.Session["IsShowPurchaseSoft"] = commonInformation.IsShowPurchaseSoft();

                        this.Session["remainDay"] = commonInformation.GetRemainDay();
                        // Response.Redirect with a single argument ends the response, so a
                        // restored login never reaches the account-book lookups below.
                        Response.Redirect(commonInformation.GetIndexUrl());
                    }
                }
            }
            if (this.Session[SessionName.IDABCPA] != null)
            {
                long.TryParse(this.Session[SessionName.IDABCPA].ToString(), out CPAcompanyID);
            }
            // The ID used for the CPA lookup is the one GetSessionIDABCPA returns.
            CPAcompanyID = commonInformation.GetSessionIDABCPA();

            Entities entities = new Entities();

            Model = entities.TAccountBookCPA.FirstOrDefault(c => c.FIDAB == CPAcompanyID);

            if (this.Session[SessionName.IDABReseller] != null)
            {
                long.TryParse(this.Session[SessionName.IDABReseller].ToString(), out resellerID);
            }
            // The reseller follows the same pattern: Data gets the TAccountBookReseller row whose
            // FIDAB equals GetSessionIDABReseller, or null.
            resellerID = commonInformation.GetSessionIDABReseller();

            
            Entities entities1 = new Entities();

            Data = entities1.TAccountBookReseller.FirstOrDefault(c => c.FIDAB == resellerID);
            #endregion

            
        }
    }
}
