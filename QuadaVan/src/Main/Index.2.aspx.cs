/*
 * Prepares the values for the main dashboard. These cover fonts chosen from the language cookie, a
 * tax flag for the book's country, remaining-time texts for four subscription kinds and upsell
 * messages. It also builds a ten-per-page list of users with a positive Facebook ID, with
 * prev/next links. Page_Load resolves the service fields first, and GetSubscribeText depends on
 * subscribeService being set by then. A session without an account book is redirected away.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Main
{
    public partial class Index_SE : BasePage
    {
        /// <summary>
        /// Turned off only when the book has no system currency.
        /// </summary>
        protected bool hasCurrency = true;
        private ICommonInformation commonInformation ;
        private ICurrencyService currencyService ;
        private ISubscribeService subscribeService;
        private IUserService userService;
        private IAccountBookService accountBookService;

        protected string ReportZone = "";
        protected string UserZone = "";
        protected string salesEnd = "";
        protected string purEnd = "";
        protected string variousEnd = "";
        protected string functionEnd = "";

        protected int FacebookUsersCount = 0;
        protected IQueryable<TUser> FacebookUsers=null;
        protected string userLink = "";
        protected string IndexURL = "";
        protected bool ShowTax = false;

        /// <summary>
        /// Defaults for any language other than the two Chinese cookie values handled below.
        /// </summary>
        protected string fontType = "Arial";
        protected string fsize = "13px";

        protected void Page_Load(object sender, EventArgs e)
        {
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            subscribeService=Helper.getContainer().Resolve<SubscribeService>();
            userService=Helper.getContainer().Resolve<UserService>();
            accountBookService=Helper.getContainer().Resolve<AccountBookService>();

            // The cookie value must equal "zh-cn" or "zh-hk" exactly; anything else keeps Arial at
            // 13px.
            System.Web.HttpCookie requestCookie = Request.Cookies.Get("WA_Language");
            if (requestCookie != null && requestCookie.Value == "zh-cn")
            {
                fontType = "SimSun";
                fsize = "14px";
            }
            if (requestCookie != null && requestCookie.Value == "zh-hk")
            {
                fontType = "新細明體";
                fsize = "14px";
            }

            IndexURL = commonInformation.GetIndexUrl();
            Response.AppendHeader("P3P", "CP=CAO PSA OUR");
            var IDAB = commonInformation.GetSessionIDAB();
            //计算是否要显示新加坡税改
            var countryname= accountBookService.GetAccountBookByIDAB(IDAB).Country;
            // ShowTax turns on as soon as the book's country has at least one city listed.
            var selectedcity = accountBookService.GetCities(countryname).ToList();
            if (selectedcity != null & selectedcity.Count > 0)
            { ShowTax = true; }


            // The book lookup above runs before this check. Response.Redirect with one argument
            // ends the response, so nothing after it runs for a missing book.
            if (IDAB <= 0)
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

            if (currencyService.GetSystemCurrency(IDAB) == null)
            {
                hasCurrency = false;
            }

            Entities db = new Entities();
            // Defaults to the first page when "page" is absent.
            var page = RequestHelper.GetInt("page", 1);

            ReportZone = "";
            UserZone = "";

            // Each text is empty when that subscription kind does not exist, and otherwise shows
            // the days left or an expired message.
            salesEnd = GetSubscribeText(IDAB, SubscribeType.ReportSales);
            purEnd = GetSubscribeText(IDAB, SubscribeType.ReportPur);
            variousEnd = GetSubscribeText(IDAB, SubscribeType.ReportVarious);
            functionEnd = GetSubscribeText(IDAB, SubscribeType.FunctionZone);

            if (!subscribeService.HasSubscribe(IDAB, SubscribeType.User))
            {
                UserZone = Resources.Messages.EnjoyAddUser;
            }

            // The premium message appears only when none of the three report subscriptions exist;
            // functionEnd plays no part here.
            if (variousEnd == "" && purEnd == "" && salesEnd == "")
            {
                ReportZone = Resources.Messages.EnjoyPremium;
            }
            // The query is deferred and ordered by Facebook ID, so Skip/Take below always page
            // through the same order.
            var users = db.TUser.Where(c => c.FFaceBookUserID > 0).OrderBy(c => c.FFaceBookUserID);
            userLink = "";
            var prev = string.Format("<a href='/Main/Index.aspx?page={0}' class='Link' >prev</a>", page - 1);
            var next = string.Format("<a href='/Main/Index.aspx?page={0}' class='Link' >next</a>", page + 1);

            FacebookUsersCount = users.Count();
            int recordCount = 0;
            if (FacebookUsersCount > 0)
            {
                // Page 3 skips 20 and takes up to 10. With 25 users that leaves 5 records.
                IQueryable<TUser> CurrentPageUsers = users.Skip((page - 1) * 10).Take(10);
                FacebookUsers = CurrentPageUsers;
                recordCount = CurrentPageUsers.Count();
            }
            else
            {
                FacebookUsers = null;
                recordCount = 0;
            }

            // For page 3 with 25 users, 30 >= 25, so "next" becomes plain text instead of a link.
            if (page * 10 >= FacebookUsersCount)
            {
                next = "next";
            }
            // Page 1 or lower shows "prev" as plain text.
            if (page <= 1)
            {
                prev = "prev";
            }
            // Page 3 with 25 users and 5 records gives the prev link, then "21-25 of 25", then
            // plain "next". With no users, page 1 reads "1-0 of 0".
            userLink = String.Format("{3}  {0}-{1} of {2}  {4}", (page - 1) * 10 + 1, (page - 1) * 10 + recordCount,FacebookUsersCount, prev, next);

        }

        /// <summary>
        /// Returns "" when the book lacks this subscription kind and the expired message when the
        /// end date is before today. Otherwise it returns the days left counting today. An end date
        /// of tomorrow gives 1 + 1 = 2, and today gives 1.
        /// </summary>
        private string GetSubscribeText(long IDAB, string type)
        {
            var email = "";
            var hasSubscribe = false;
            // The service reports through hasSubscribe whether the subscription exists at all,
            // separately from the date it returns.
            var day = subscribeService.GetExpiredDate(IDAB, type, DateTime.Now.Date, out hasSubscribe);

            if (hasSubscribe)
            {
                if (day < DateTime.Now.Date)
                {
                    email = Resources.Messages.TimeRemainZeroD;
                }
                else
                {
                    var dt = day.Subtract(DateTime.Now.Date).Days + 1;

                    if (dt < 0)
                    {
                       dt = 0;
                    }
                    // dt fills the {0} placeholder of the resource text.
                    email = String.Format(Resources.InventoryText.TimeRemainZeroD, dt);
                }
            }

            return email;
        }
    }
}
