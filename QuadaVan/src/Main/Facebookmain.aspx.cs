/*
 * Shows a paged list of users linked to Facebook, ten per page, along with the session's CPA and
 * reseller account books and a MainType label for the user named by the email parameter. Page_Load
 * first applies the language cookie's fonts, and a remembered login fills the session and
 * redirects away before any listing happens. It then reads page and email from the request and
 * follows the email to an account book's FCpafirm. From the page number and total count it builds
 * prev/next links and a range summary, which the markup shows with FacebookUsers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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
    public partial class FacebookMain : BaseWebPage
    {
        /// <summary>
        /// These are font defaults read by the markup, and the zh-cn language cookie swaps them for
        /// SimSun and 12px.
        /// </summary>
        protected string fontType = "Times New Roman";
        protected string fsize = "9px";
        protected string regfsize = "12px";
        /// <summary>
        /// MainType, FacebookUsersCount, the three link strings and FacebookUsers are outputs for
        /// the markup, and all of them are filled near the end of Page_Load.
        /// </summary>
        protected string MainType = "";
        protected int FacebookUsersCount = 0;
        protected string userLink = "";
        protected string prevLink = "";
        protected string nextLink = "";
        private Unity.IUnityContainer container = new UnityContainer();
        private ICurrencyService currencyService;
        private ISubscribeService subscribeService;
        private IUserService userService;
        private IAccountBookService accountBookService;
        private ICommonInformation commonInformation;
        protected TAccountBookCPA Model;
        protected TAccountBookReseller Data;
        protected List<TUser> FacebookUsers;
        protected void Page_Load(object sender, EventArgs e)
        {
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            this.commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            subscribeService = Helper.getContainer().Resolve<SubscribeService>();
            userService = Helper.getContainer().Resolve<UserService>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();

            long CPAcompanyID = 0;
            long resellerID = 0;
            HttpCookie cookie = Request.Cookies.Get("WA_Language");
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
            // This is the same remembered-login restore as on the login page: Keep must be yes,
            // both ID cookies must be positive, and IsKeepToken must accept the user. On success
            // the session is filled and Response.Redirect ends the request.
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
                    if (Helper.IsKeepToken(Request, iDAB, iDUser, user))
                    {
                        AccountBook accountBook = accountBookService.GetAccountBookByIDAB(iDAB);
                        this.Session[SessionName.IDAB] = iDAB;
                        this.Session[SessionName.IsAdmin] = user.IsAdmin;
                        this.Session[SessionName.IDUser] = iDUser;
                        this.Session[SessionName.UserNO] = user.NO;
                        this.Session[SessionName.UserName] = user.LastName;
                        // When not in website mode, UserName is replaced by the User object
                        // itself.
                        if (!commonInformation.IsWebSite())
                        {
                            this.Session[SessionName.UserName] = user;
                        }
                        this.Session[SessionName.CompanyName] = accountBook.Name;
                        this.Session[SessionName.CountryName] = accountBook.Country;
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
                        Response.Redirect(commonInformation.GetIndexUrl());
                    }
                }
            }
            if (this.Session[SessionName.IDABCPA] != null)
            {
                long.TryParse(this.Session[SessionName.IDABCPA].ToString(), out CPAcompanyID);
            }
            // Model and Data are looked up with the IDs that CommonInformation returns for the
            // session, and each is null when no row matches.
            CPAcompanyID = commonInformation.GetSessionIDABCPA();

            Entities entities = new Entities();

            Model = entities.TAccountBookCPA.FirstOrDefault(c => c.FIDAB == CPAcompanyID);

            if (this.Session[SessionName.IDABReseller] != null)
            {
                long.TryParse(this.Session[SessionName.IDABReseller].ToString(), out resellerID);
            }
            resellerID = commonInformation.GetSessionIDABReseller();

            Entities entities1 = new Entities();

            Data = entities1.TAccountBookReseller.FirstOrDefault(c => c.FIDAB == resellerID);

            // The page number is read from the request with 1 given as the default.
            int page = RequestHelper.GetInt("page", 1);

            string email = RequestHelper.GetString("email", "");
            string CPAComName = "";
            // The email leads through TUser, then its TUserAccount, then the TAccountBook with
            // that FIDAB, to reach FCpafirm. If any step finds nothing, CPAComName stays empty and
            // MainType ends up empty.
            var userModel = entities.TUser.FirstOrDefault(c => c.FEmail == email);
            if (userModel != null)
            {
                var userAccountModel = entities.TUserAccount.FirstOrDefault(c => c.FIDUser == userModel.FIDUser);
                if (userAccountModel != null)
                {
                    var data = entities.TAccountBook.FirstOrDefault(c => c.FIDAB == userAccountModel.FIDAB);
                    if (data != null)
                    {
                        CPAComName = data.FCpafirm;
                    }
                }
            }

            // The list holds users with a positive FFaceBookUserID, in ascending order of that ID,
            // so every page slices the same ordering.
            IOrderedQueryable<TUser> query = entities.TUser.Where(c => c.FFaceBookUserID > 0).OrderBy(c => c.FFaceBookUserID);
            userLink = "";
            // The email is URL-encoded for the query string, then attribute-encoded because it
            // sits inside the single-quoted href, and {0} takes the neighbouring page number.
            prevLink = string.Format("<a href='/Main/Facebookmain.aspx?page={0}&email=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(email)) + "' class='Link' >prev</a>", page - 1);
            nextLink = string.Format("<a href='/Main/Facebookmain.aspx?page={0}&email=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(email)) + "' class='Link' >next</a>", page + 1);
            int count = query.Count();
            FacebookUsersCount = count;
            int queryCount = 0;
            if (count > 0)
            {
                // With ten per page, page 2 skips 10 rows and takes up to 10. queryCount counts
                // the slice actually returned, which is fewer than 10 on a partial last page.
                var queryList = query.Skip((page - 1) * 10).Take(10);
                FacebookUsers = queryList.ToList();
                queryCount = queryList.Count();
            }
            else
            {
                // With no matching users, FacebookUsers is null rather than an empty list.
                FacebookUsers = null;
                queryCount = 0;
            }
            // The links become plain text at the edges. With 25 users, page 3 gives 30 >= 25 so
            // next loses its anchor, and page 1 does the same to prev.
            if (page * 10 >= count)
            {
                nextLink = "next";
            }
            if (page <= 1)
            {
                prevLink = "prev";
            }
            // Page 2 of 25 users yields "prev 11-20 of 25 next", while page 1 with no users reads
            // 1-0 of 0.
            userLink = string.Format("{3}  {0}-{1} of {2}  {4}", (page - 1) * 10 + 1, (page - 1) * 10 + queryCount, count, prevLink, nextLink);

            // FCpafirm maps p to per and s to stan, an empty value gives an empty MainType, and
            // any other value gives pro.
            if (CPAComName == "")
            {
                MainType = "";
            }
            else if (CPAComName == "p")
            {
                MainType = "per";
            }
            else if (CPAComName == "s")
            {
                MainType = "stan";
            }
            else
            {
                MainType = "pro";
            }
        }
    }
}
