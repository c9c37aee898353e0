/*
 * Logs a user back in from stored cookies when the "Keep" cookie equals "yes". It reads the book
 * and user IDs from the "IDAB" and "IDUser" cookies, loads the user and checks the keep token with
 * Helper.IsKeepToken. It then fills the session with user, company, country and currency details
 * before redirecting to the main index. If any step fails, nothing is written to the session and
 * the page renders normally.
 */
using System;

using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Main
{
    public partial class Login_with_software : System.Web.UI.Page
    {
        private IUnityContainer container = new UnityContainer();

        private ICommonInformation commonInformation;
        private ICurrencyService currencyService;
        private ISubscribeService subscribeService;
        private IUserService userService;
        private IAccountBookService accountBookService;

        //登录仅用于wa系统的直接登录。
        protected void Page_Load(object sender, EventArgs e)
        {
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            subscribeService = Helper.getContainer().Resolve<SubscribeService>();
            userService = Helper.getContainer().Resolve<UserService>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();

            // This variable is reused in turn for the "Keep", "IDAB" and "IDUser" cookies.
            var Request_cookie = Request.Cookies.Get("Keep");
            var IDAB = 0L;
            var IDUser = 0L;
            if (Request_cookie != null && Request_cookie.Value == "yes")
            {
                Request_cookie = Request.Cookies.Get("IDAB");
                if (Request_cookie != null)
                {
                    // TryParse sets the ID to 0 for a non-numeric value, so a malformed cookie
                    // fails the positive check below.
                    long.TryParse(Request_cookie.Value, out IDAB);
                }

                Request_cookie = Request.Cookies.Get("IDUser");
                if (Request_cookie != null)
                {
                    long.TryParse(Request_cookie.Value, out IDUser);
                }

                // Both IDs must be positive before the user is loaded.
                if (IDAB > 0 && IDUser > 0)
                {
                    var user = userService.GetUser(IDAB, IDUser);

                    // The session is filled and the redirect made only when the token check
                    // passes; otherwise the page simply renders.
                    if (Helper.IsKeepToken(Request, IDAB, IDUser, user))
                    {
                        var AccountBook = accountBookService.GetAccountBookByIDAB(IDAB);

                        Session[SessionName.IDAB] = IDAB;
                        Session[SessionName.IsAdmin] = user.IsAdmin; //是否管理员进入
                        Session[SessionName.IDUser] = IDUser;
                        Session[SessionName.UserNO] = user.NO;
                        Session[SessionName.UserName] = user.LastName;
                        if (!commonInformation.IsWebSite())  //安装版用户进入
                        {
                            // On this path the UserName entry holds the whole user object,
                            // replacing the last-name string stored above, so code reading this
                            // key may receive either form.
                            Session[SessionName.UserName] = user;
                        }

                        Session[SessionName.CompanyName] = AccountBook.Name;
                        Session[SessionName.CountryName] = AccountBook.Country;

                        var currentCurrency = currencyService.GetSystemCurrency(IDAB);
                        // With no system currency an empty string is stored, so the currency key
                        // is always present after login.
                        if (currentCurrency != null)
                        {
                            Session[SessionName.CurrencyName] = currentCurrency.Cur;
                        } else
                        {
                            Session[SessionName.CurrencyName] = "";
                        }

                        Session[SessionName.LoginTime] = DateTime.Now;
                        Session[SessionName.Email] = user.Email;
                        Session["IsShowPurchaseSoft"] = commonInformation.IsShowPurchaseSoft();
                        // Both values come from commonInformation and are stored under plain
                        // string keys, not SessionName constants.
                        Session["remainDay"] = commonInformation.GetRemainDay();

                        // The redirect ends the response here, so the login page itself is never
                        // shown to a restored user.
                        Response.Redirect(RequestHelper.GetPath() + "Main/Index.aspx");
                        
                    }
                }
            }

        }

    }
}
