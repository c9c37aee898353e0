/*
 * Restores a logged-in session from cookies when the "Keep" cookie holds "yes". It reads the
 * account book and user IDs from the IDAB and IDUser cookies and loads that user. If
 * Helper.IsKeepToken accepts the request for that user, it fills the session with user, account
 * book, currency and licence details and redirects to Main/Index. The services are resolved from
 * Helper's container on each request and stored in fields. When any check fails, the handler
 * writes nothing and the response stays empty.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Unity;
using Zero.Core;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;
using System.Security.Cryptography;

//保持登陆
namespace QuadaVan.Ajax
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Login : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        private IUnityContainer container = new UnityContainer();
        private ICommonInformation commonInformation;
        private ICurrencyService currencyService;
        private ISubscribeService subscribeService;
        private IUserService userService;
        private IAccountBookService accountBookService;
        /// <summary>
        /// Returning false makes ASP.NET use a fresh instance per request, which matters because
        /// ProcessRequest overwrites the service fields on every call.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            subscribeService = Helper.getContainer().Resolve<SubscribeService>();
            userService = Helper.getContainer().Resolve<UserService>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            HttpCookie myCookie = context.Request.Cookies.Get("Keep");
            // Both IDs start at 0, and long.TryParse also writes 0 on failure. A missing cookie or
            // a value such as "abc" therefore leaves 0, which the positive check below rejects.
            long idab = 0;
            long iduser = 0;
            if (myCookie != null)
            {
                if (myCookie.Value == "yes")
                {

                    myCookie = context.Request.Cookies.Get("IDAB");
                    if (myCookie != null)
                    {
                        long.TryParse(myCookie.Value, out idab);
                    }
                    myCookie = context.Request.Cookies.Get("IDUser");
                    if (myCookie != null)
                    {
                        long.TryParse(myCookie.Value, out iduser);
                    }


                    // Both IDs must be positive before any lookup is done. For example, IDAB=5
                    // with IDUser=0 skips the whole login.
                    if (idab > 0 && iduser>0)
                    {
                        // The loaded user is passed to the token check, and the session is only
                        // populated when that check returns true.
                        User user = userService.GetUser(idab, iduser);
                        //有效用户 进入系统
                        if (Helper.IsKeepToken(context.Request, idab, iduser, user))
                        {
                            AccountBook accountBook = accountBookService.GetAccountBookByIDAB(idab);
                            context.Session[SessionName.IDAB] = idab;
                            context.Session[SessionName.IsAdmin] = user.IsAdmin;
                            context.Session[SessionName.IDUser] = iduser;
                            context.Session[SessionName.UserNO] = user.NO;
                            context.Session[SessionName.UserName] = user.LastName;
                            // Outside the web site mode, the UserName key is overwritten with the
                            // whole User object instead of the last name. Readers of that key get
                            // a different type depending on IsWebSite.
                            if (!commonInformation.IsWebSite())
                            {
                                context.Session[SessionName.UserName] = user;
                            }
                            context.Session[SessionName.CompanyName] = accountBook.Name;
                            context.Session[SessionName.CountryName] = accountBook.Country;
                            //当前本系统账币
                            Currency currency = currencyService.GetSystemCurrency(idab);
                            // A missing system currency is stored as an empty string, so the
                            // CurrencyName key is always set after login.
                            if (currency != null)
                            {
                                context.Session[SessionName.CurrencyName] = currency.Cur;
                            }
                            else
                            {
                                context.Session[SessionName.CurrencyName] = "";
                            }

                            context.Session[SessionName.LoginTime] = DateTime.Now;
                            context.Session[SessionName.Email] = user.Email;
                            context.Session["IsShowPurchaseSoft"] = commonInformation.IsShowPurchaseSoft();

                            context.Session["remainDay"] = commonInformation.GetRemainDay();
                            // Response.Redirect(string) ends the response, so nothing after this
                            // call runs.
                            context.Response.Redirect(RequestHelper.GetPath() + "Main/Index");

                        }

                    }

                }
            }

        }
    }
}
