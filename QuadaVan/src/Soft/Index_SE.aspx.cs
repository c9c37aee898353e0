/*
 * Serves the index page for the account book held in session. Page_Load first resolves its
 * services from the Unity container. It then picks the font from the language cookie and sets
 * ShowTax from the book's country. Next it redirects when no account book is chosen or the book's
 * FCpafirm is "p". Last, it clears hasCurrency when the book has no system currency. The fields
 * are protected, so the page's markup can read them; GetSubscribeText turns a subscription expiry
 * into an HTML line of remaining days.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Unity;
using Zero.DatabaseProvider;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.WebHelper;
using Zero.Core.Infrastructure;

namespace QuadaVan.Soft
{
    public partial class Index_SE : Zero.WebHelper.BasePage
    {
        /// <summary>
        /// Stays true unless GetSystemCurrency returns null for the session's account book at the
        /// end of Page_Load.
        /// </summary>
        protected bool hasCurrency = true;

        protected string ReportZone = "";
        protected string UserZone = "";

        private ICommonInformation commonInformation;

        private ICurrencyService currencyService;
        private ISubscribeService subscribeService;

        private IUserService userService;

        protected string salesEnd = "";
        protected string purEnd = "";
        protected string variousEnd = "";

        protected int FacebookUsersCount = 0;
        protected IQueryable<TUser> FacebookUsers = null;
        protected string userLink = "";
        protected string IndexURL = "";

        protected bool ShowTax = false;

        private IAccountBookService accountBookService;
        /// <summary>
        /// Font defaults, replaced with SimSun only when the WA_Language cookie is exactly "zh-cn".
        /// </summary>
        protected string fontType = "Arial";
        protected string fsize = "12px";


        /// <summary>
        /// 页面载入事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            subscribeService = Helper.getContainer().Resolve<SubscribeService>();
            userService = Helper.getContainer().Resolve<UserService>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();

            IndexURL = commonInformation.GetIndexUrl();

            var db = new Zero.DatabaseProvider.Entities();
            var cookie = Request.Cookies.Get("WA_Language");
            // The null check comes first, so a missing cookie or any other value, including a
            // different case such as "ZH-CN", keeps Arial.
            if (cookie != null && cookie.Value == "zh-cn")
            {
                fontType = "SimSun";
                fsize = "12px";
            }

            // P3P compact privacy policy header, added to every response of this page.
            Response.AppendHeader("P3P", "CP=CAO PSA OUR");

            var IDAB = commonInformation.GetSessionIDAB();

            #region 是否标准税
            // ShowTax becomes true only when the book exists and GetCities yields at least one
            // city for its country; with no book it keeps its false default.
            Zero.Core.Model.AccountBook account = accountBookService.GetAccountBookByIDAB(IDAB);
            if (account != null)
            {
                var country = account.Country;
                var list = accountBookService.GetCities(country).ToList();

                if (list != null && list.Count > 0)
                {
                    ShowTax = true;
                }
                else
                {
                    ShowTax = false;
                }
            }
            #endregion

            // A non-positive IDAB means no account book is in session. Response.Redirect(string)
            // ends the response, so nothing below runs for that request. The target is the login
            // page for the web site and the list page otherwise.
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

            // Read through a new Entities context rather than accountBookService; a book whose
            // FCpafirm is "p", the kind LoginPersonal looks up, is sent to IndexURL.
            TAccountBook ab = db.TAccountBook.FirstOrDefault(c => c.FIDAB == IDAB);
            if (ab != null && ab.FCpafirm == "p")
            {
                Response.Redirect(IndexURL);
            }

            if (currencyService.GetSystemCurrency(IDAB) == null)
            {
                hasCurrency = false;
            }
        }

        /// <summary>
        /// Returns an empty string when GetExpiredDate reports no subscription for this type.
        /// Otherwise the count includes both today and the expiry day: expiring today gives 1,
        /// tomorrow gives 2, and any date already past gives 0.
        /// </summary>
        private string GetSubscribeText(long IDAB, string type)
        {
            string remainingTime = "";
            bool subscribe = false;
            DateTime date = subscribeService.GetExpiredDate(IDAB, type, DateTime.Now.Date, out subscribe);

            if (subscribe)
            {
                if (date < DateTime.Now.Date)
                {
                    remainingTime = "Usage Time Remains = <font style='color:red'>0 days</font>";
                }
                else
                {
                    remainingTime = string.Format("Usage Time Remains = <font style='color:red'>{0} days</font>", date.Subtract(DateTime.Now.Date).Days + 1);
                }
            }

            return remainingTime;
        }
    }
}
