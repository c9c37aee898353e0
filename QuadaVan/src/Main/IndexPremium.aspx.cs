/*
 * Prepares the premium home page's data on load. It resolves services from the container and picks
 * a font by the language cookie. Users without a session account book are sent to a login or list
 * page. It then fills the protected fields that the page markup reads. GetSubscribeText gives
 * expiry messages for the sales, purchase, various and function subscriptions, and promotional
 * texts appear where subscriptions are missing. Users with a positive FFaceBookUserID are paged
 * ten at a time into a "prev a-b of total next" string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Unity;
namespace QuadaVan.Main
{
    public partial class IndexPremium : BasePage
    {

        protected bool hasCurrency = true;
        protected String ReportZone = "";
        protected String UserZone = "";
        /// <summary>
        /// Each of these four holds an expiry message from GetSubscribeText, or an empty string
        /// when that subscription type is not held.
        /// </summary>
        protected String salesEnd = "";
        protected String purEnd = "";
        protected String variousEnd="";
        protected String functionEnd = "";

        protected int FacebookUsersCount = 0;
        /// <summary>
        /// Holds the current page of at most ten users, or null when no user matches.
        /// </summary>
        protected IQueryable<TUser> FacebookUsers = null;
        protected String userLink = "";
        protected String IndexURL = "";
        protected bool ShowTax = false;
        private ICommonInformation commonInformation;
        private ICurrencyService currencyService;
        private ISubscribeService subscribeService;
        private IUserService userService;
        private IAccountBookService accountBookService;

        protected String fontType = "Arial";
        protected String fsize = "11px";
        protected void Page_Load(object sender, EventArgs e)
        {

            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            subscribeService = Helper.getContainer().Resolve<SubscribeService>();
            userService = Helper.getContainer().Resolve<UserService>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();

            // Only the cookie values zh-cn and zh-hk change the font, both to 13px; a missing
            // cookie or any other value keeps Arial at 11px.
            HttpCookie l = Request.Cookies.Get("WA_Language");

            if (l != null && (l.Value == "zh-cn"))

            {
                fontType = "SimSun";
                fsize = "13px";

            }

            if (l != null && (l.Value == "zh-hk"))
            {
                fontType = "新細明體";
                fsize = "13px";
            }


            IndexURL = commonInformation.GetIndexUrl();
            Response.AppendHeader("P3P", "CP=CAO PSA OUR");
            long sessionIDAB = commonInformation.GetSessionIDAB();
            String country = accountBookService.GetAccountBookByIDAB(sessionIDAB).Country;
            List<Zero.Core.Model.Province> Citylist = accountBookService.GetCities(country).ToList();
            // Tax display is turned on only when the account book's country has at least one city
            // entry.
            if (Citylist != null & Citylist.Count > 0)
            {
                ShowTax = true;
            }

            if (sessionIDAB <= 0)
            {
                if (commonInformation.IsWebSite())
                {
                    Response.Redirect("/Main/Login.aspx");
                }
                else
                {
                    Response.Redirect("/Soft/List.aspx");
                }
            }
            if (currencyService.GetSystemCurrency(sessionIDAB) == null)
            {
                hasCurrency = false;

            }

            Entities entity = new Entities();
            // The page number comes from the query string and defaults to 1.
            Int32 pageNumber = RequestHelper.GetInt("page", 1);

            ReportZone = "";
            UserZone = "";
            salesEnd = GetSubscribeText(sessionIDAB, SubscribeType.ReportSales);
            purEnd = GetSubscribeText(sessionIDAB, SubscribeType.ReportPur);
            variousEnd = GetSubscribeText(sessionIDAB, SubscribeType.ReportVarious);
            functionEnd = GetSubscribeText(sessionIDAB, SubscribeType.FunctionZone);
            if (!subscribeService.HasSubscribe(sessionIDAB, SubscribeType.User))
            {
                UserZone = Resources.Messages.EnjoyAddUser;
            }
           

            // GetSubscribeText returns an empty string only when the type is not subscribed, so
            // this premium promotion shows only when none of the three report types is held.
            if (variousEnd == "" && purEnd == "" && salesEnd == "")
            {

                ReportZone = Resources.Messages.EnjoyPremium;
            }

            // Ordering by the id gives Skip and Take a fixed row order across requests.
            IOrderedQueryable<TUser> FacebookUsers1 = entity.TUser.Where(c => c.FFaceBookUserID > 0).OrderBy(c => c.FFaceBookUserID);
            userLink = "";
            String p = @"<a href='/Main/Index.aspx?page=" + (pageNumber - 1) + @"' class='Link' >prev</a>";
            String n = @"<a href='/Main/Index.aspx?page=" + (pageNumber + 1) + @"' class='Link' >next</a>";
            int count = FacebookUsers1.Count();
            FacebookUsersCount = count;
            int count1 = 0;
            if (count > 0)
            {
                // For example, page 3 skips 20 rows and returns rows 21 to 30.
                IQueryable<TUser> iqFacebookUsers = FacebookUsers1.Skip((pageNumber - 1) * 10).Take(10);
                FacebookUsers = iqFacebookUsers;
                count1 = iqFacebookUsers.Count();
            }
            else
            {
                FacebookUsers = null;
                count1 = 0;
            }

            // With 25 users, page 3 gives 30 >= 25, so "next" becomes plain text; page 2 gives 20
            // < 25 and keeps the link.
            if (pageNumber * 10 >= count)
            {
                n = "next";
            }
            if (pageNumber <= 1)
            {
                p = "prev";
            }
            // Placeholders 3 and 4 put the prev and next parts at the ends; page 3 with 25 users
            // and 5 rows on the page gives the prev link, then "21-25 of 25", then plain "next".
            userLink = String.Format("{3}  {0}-{1} of {2}  {4}", (pageNumber - 1) * 10 + 1, (pageNumber - 1) * 10 + count1, count, p, n);




        }

        /*获取开通权限还有多久到期的提示信息*/
        private string GetSubscribeText(long IDAB, string type)
        {
            string text = "";
            bool hasSubscrieb = false;
            // The out flag reports whether the type is subscribed at all; when it is false the
            // method returns an empty string.
            DateTime end = subscribeService.GetExpiredDate(IDAB, type, System.DateTime.Now.Date, out hasSubscrieb);
            if (hasSubscrieb)
            {
                if (end < DateTime.Now.Date)
                {
                    // An end date before today counts as expired and gets the zero-remaining
                    // message.
                    text = Resources.Messages.TimeRemainZeroD;
                }
                else
                {
                    // For example, an end date of tomorrow gives 1 + 1 = 2 days, and an end date
                    // of today gives 1 day.
                    int days = end.Subtract(DateTime.Now.Date).Days + 1;   //只要还有1秒没到就算1天
                    if (days < 0) { days = 0; }
                    text = String.Format(Resources.InventoryText.TimeRemainZeroD, days);
                }
            }
            return text;
        }
    }
}
