/*
 * Provides per-request context for the web pages of an ASP.NET accounting application. It finds
 * the current account book and user from session state, or rebuilds a login from remember-me
 * cookies. It also picks the UI language and thread culture, and maps countries to tax labels,
 * default tax rates and localized names. Bill and order lines being edited live in session lists
 * keyed by business type: the Set methods store them, the Get methods read them back, and the
 * total methods recompute amounts, converted amounts and tax over them. Access checks combine a
 * per-user right lookup with a trial countdown read from stored settings, and stop the request by
 * redirect or by a JSON reply. Most members read HttpContext.Current, so they must run on a thread
 * serving a request that has session state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using System.Collections;

using System.Web;
using System.Globalization;
using System.Web.UI;

namespace Zero.WebHelper
{
    /// <summary>
    /// Holds no per-request state in its own fields. Everything that varies per request is read
    /// from or written to HttpContext session, request cookies and the current thread's culture, so
    /// one instance can serve many calls as long as each call happens inside a request.
    /// </summary>
    public class CommonInformation : ICommonInformation
    {
        /// <summary>
        /// Account book lookups by ID feed the session restore, the tax table country, the tax
        /// label checks, the company name and the start page choice. The constructor does no null
        /// checks on any service, so a missing one only shows up when a method that uses it runs.
        /// </summary>
        private readonly IAccountBookService accountBookService;
        /// <summary>
        /// Used only by GetGST, to read and save the stored TaxRate profile that overrides the
        /// country default rate.
        /// </summary>
        private readonly ISystemProfileService systemProfileService;
        /// <summary>
        /// Reads stored settings by key: "IsTrial", "StartDate" and "Language" are the keys used in
        /// this class.
        /// </summary>
        private readonly IInforService inforService;
        /// <summary>
        /// Used only during the cookie-based session restore, to load the user whose IDs came from
        /// cookies.
        /// </summary>
        private readonly IUserService userService;
        /// <summary>
        /// Used only during the session restore, to store the book's system currency code in
        /// session.
        /// </summary>
        private readonly ICurrencyService currencyService;
        /// <summary>
        /// Used by the default account lookups, which search by account nature.
        /// </summary>
        private readonly IAccountService accountService;
        /// <summary>
        /// Used by the default inventory lookups, which take the first inventory the service
        /// returns.
        /// </summary>
        private readonly IInventoryService inventoryService;
        /// <summary>
        /// Used by GetObjectAccess, CheckAccess and CheckAccessAjax; in all three, a right whose
        /// IsAccessRight is 0 means denied.
        /// </summary>
        private readonly IAccessRightService accessRightService;
        /// <summary>
        /// Used only by CheckAccessReport, and only in web site mode.
        /// </summary>
        private readonly ISubscribeService subscribeService;

        /// <summary>
        /// Arguments are matched by position, and the parameter order here differs from the field
        /// order above (inforService is fifth here but third among the fields), so a direct call
        /// must follow this list.
        /// </summary>
        public CommonInformation(IAccountBookService accountBookService
                    , ISystemProfileService systemProfileService
                    , IUserService userService
                    , ICurrencyService currencyService
                    , IInforService inforService
                    , IAccountService accountService
                    , IInventoryService inventoryService
                    , IAccessRightService accessRightService
                    , ISubscribeService subscribeService
            )
        {
            this.accountBookService = accountBookService;
            this.systemProfileService = systemProfileService;
            this.inforService = inforService;
            this.userService = userService;
            this.currencyService = currencyService;
            this.accountService = accountService;
            this.inventoryService = inventoryService;
            this.accessRightService = accessRightService;
            this.subscribeService = subscribeService;
        }

        /// <summary>
        /// Returns the IDABCPA session value as a long, or 0 when there is no session, no such key,
        /// or a value that does not parse as a whole number. Unlike GetSessionIDAB it never falls
        /// back to cookies and never changes the thread culture.
        /// </summary>
        public long GetSessionIDABCPA()
        {
            long idabCPA = 0;
            if (HttpContext.Current.Session != null && HttpContext.Current.Session[SessionName.IDABCPA] != null)
            {
                long.TryParse(HttpContext.Current.Session[SessionName.IDABCPA].ToString(), out idabCPA);
            }
            return idabCPA;
        }

        /// <summary>
        /// Same pattern for IDABReseller: 0 when the session or the key is absent or the stored
        /// value is not a whole number in long range.
        /// </summary>
        public long GetSessionIDABReseller()
        {
            long idabReseller = 0;
            if (HttpContext.Current.Session != null && HttpContext.Current.Session[SessionName.IDABReseller] != null)
            {
                long.TryParse(HttpContext.Current.Session[SessionName.IDABReseller].ToString(), out idabReseller);
            }
            return idabReseller;
        }

        /// <summary>
        /// Convenience overload bound to the current request; it carries all the culture and cookie
        /// restore side effects of the overload below.
        /// </summary>
        public long GetSessionIDAB()
        {
            return GetSessionIDAB(HttpContext.Current);
        }

        /// <summary>
        /// Resolves the current account book ID and, as side effects, sets the thread's culture and
        /// can rebuild a whole login session from remember-me cookies. A session value that parses
        /// to a positive number wins; otherwise the Keep, IDAB and IDUser cookies are tried.
        /// Callers that only want the number still pay for the culture change and, on a restore,
        /// for several service calls.
        /// </summary>
        public long GetSessionIDAB(HttpContext context)
        {
            long idab = 0;
            // long.TryParse leaves idab at 0 for a non-numeric stored value, which sends control
            // into the cookie branch below even though the session key exists.
            if (context.Session != null && context.Session[SessionName.IDAB] != null)
            {
                long.TryParse(context.Session[SessionName.IDAB].ToString(), out idab);
            }
            // GetLanguage always reads HttpContext.Current rather than the context argument, so
            // the language comes from the current request even when another context is passed in.
            string WA_Language = GetLanguage();
            // Setting both cultures here makes later number and date formatting and parsing in
            // this request follow the chosen language, including decimal.TryParse in GetGST. new
            // CultureInfo throws if the cookie or stored setting holds a culture name it does not
            // know.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(WA_Language);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(WA_Language);

            // The cookie restore runs only when the session gave nothing usable, so an existing
            // session login is never overwritten by cookie values.
            if (idab <= 0)
            {
                // The Keep cookie acts as the opt-in flag; its value must be exactly "yes", so
                // "Yes" or any other text skips the restore and the method returns 0.
                HttpCookie cookie = context.Request.Cookies.Get("Keep");
                long idUser = 0;

                if (cookie != null && cookie.Value == "yes")
                {
                    // The same cookie variable is reused for each lookup; a missing IDAB cookie
                    // leaves idab at 0, which stops the restore at the check below.
                    cookie = context.Request.Cookies.Get("IDAB");
                    if (cookie != null)
                    {
                        // A cookie value that does not parse also sets idab to 0, since TryParse
                        // writes 0 on failure.
                        long.TryParse(cookie.Value, out idab);
                    }
                    cookie = context.Request.Cookies.Get("IDUser");
                    if (cookie != null)
                    {
                        long.TryParse(cookie.Value, out idUser);
                    }
                    // Both IDs must be positive before any service call. For example, an IDAB
                    // cookie of 12 with a missing IDUser cookie stops here and the method returns
                    // 0.
                    if (idab > 0 && idUser > 0)
                    {
                        // The loaded user is passed to Helper.IsKeepToken together with the
                        // request and both IDs, and the restore goes ahead only when that check
                        // returns true.
                        User user = this.userService.GetUser(idab, idUser);
                        if (Helper.IsKeepToken(context.Request, idab, idUser, user))
                        {
                            // The account book is loaded only after the check passes; its Name and
                            // Country feed the session values below.
                            AccountBook accountBook = this.accountBookService.GetAccountBookByIDAB(idab);

                            // Fills the session keys that other members here read later, such as
                            // IDAB for CheckAccess and CheckAccessReport and IDUser for
                            // GetObjectAccess. It also sets display values for pages: admin flag,
                            // user number, name, company, country, currency, login time and email.
                            context.Session[SessionName.IDAB] = idab;
                            context.Session[SessionName.IsAdmin] = user.IsAdmin;
                            context.Session[SessionName.IDUser] = idUser;
                            context.Session[SessionName.UserNO] = user.NO;
                            // UserName first gets the last name; the branch below replaces it with
                            // the email when IsWebSite() is false, so the final value depends on
                            // the IsWebSite setting.
                            context.Session[SessionName.UserName] = user.LastName;
                            if (!IsWebSite())
                            {
                                context.Session[SessionName.UserName] = user.Email;
                            }
                            context.Session[SessionName.CompanyName] = accountBook.Name;
                            // GetCountryName calls GetLanguage again and resets the thread culture
                            // before mapping the stored country to its localized display text.
                            context.Session[SessionName.CountryName] = GetCountryName(accountBook.Country);

                            // A book without a system currency stores an empty string rather than
                            // leaving the key absent, so later reads of CurrencyName see ""
                            // instead of null.
                            Currency currency = this.currencyService.GetSystemCurrency(idab);
                            if (currency != null)
                            {
                                context.Session[SessionName.CurrencyName] = currency.Cur;
                            }
                            else
                            {
                                context.Session[SessionName.CurrencyName] = "";
                            }
                            // LoginTime records the moment of the cookie restore, not the time of
                            // any earlier interactive login.
                            context.Session[SessionName.LoginTime] = DateTime.Now;
                            context.Session[SessionName.Email] = user.Email;

                            // These two keys are plain string literals rather than SessionName
                            // constants; pages that read them must use exactly the same spelling.
                            context.Session["IsShowPurchaseSoft"] = IsShowPurchaseSoft();
                            context.Session["remainDay"] = GetRemainDay();
                        }
                    }
                }
            }
            // Returns idab only when the session now holds IDAB. Example: Keep=yes, IDAB=12 and
            // IDUser=5, but the token check fails; idab is 12, yet the session key is still null,
            // so 0 is returned.
            return context.Session != null && context.Session[SessionName.IDAB] != null ? idab : 0;
        }

        /// <summary>
        /// Returns the text stored under SessionName.UserName, which the restore above sets to the
        /// last name or the email. A missing key makes ToString throw a NullReferenceException
        /// rather than return an empty string.
        /// </summary>
        public string GetSessionUserNo()
        {
            return HttpContext.Current.Session[SessionName.UserName].ToString();
        }

        /// <summary>
        /// Finds the tax label and rate for an account book. A built-in country table gives
        /// defaults, and a stored TaxRate system profile, if present, then replaces the rate. The
        /// first call for a book without a profile saves the table rate, so from then on the stored
        /// value decides the rate even if the book's country changes. The label always comes from
        /// the table and never from the profile.
        /// </summary>
        public void GetGST(long IDAB, out string GSTName, out decimal GSTRate)
        {
            // These defaults survive when the account book is not found: the label stays empty and
            // the rate stays 0, and that 0 is what gets saved when no profile exists yet.
            GSTName = "";
            GSTRate = 0.00m;
            AccountBook accountBook = accountBookService.GetAccountBookByIDAB(IDAB);

            if (accountBook != null)
            {
                // Each branch lowercases the stored country and compares it to a lowercase name,
                // so "Australia" and "AUSTRALIA" both match, and the first match wins. The first
                // six branches use CountryName constants and the rest use inline names. A null
                // Country makes ToLower throw a NullReferenceException.
                if (accountBook.Country.ToLower() == CountryName.Australia.ToLower())
                {
                    GSTName = WebHelperResources.GST;
                    // Rates are percentages, not fractions: the total methods in this class divide
                    // their GST argument by 100, so a rate from here is passed on as it is.
                    GSTRate = 10.00M;
                }
                else if (accountBook.Country.ToLower() == CountryName.NewZealand.ToLower())
                {
                    GSTName = WebHelperResources.GST;
                    GSTRate = 12.5M;
                }
                else if (accountBook.Country.ToLower() == CountryName.Canada.ToLower())//HST
                {
                    // Canada uses the combined GST/HST resource label while following the same
                    // pattern as the other branches.
                    GSTName = WebHelperResources.GSTHST;
                    GSTRate = 5.0M;
                }
                else if (accountBook.Country.ToLower() == CountryName.USA.ToLower())
                {
                    GSTName = WebHelperResources.SalesTax;
                    GSTRate = 6.00M;
                }
                else if (accountBook.Country.ToLower() == CountryName.India.ToLower())
                {
                    GSTName = WebHelperResources.VAT;
                    GSTRate = 4.0M;
                }
                else if (accountBook.Country.ToLower() == CountryName.English.ToLower())
                {
                    GSTName = WebHelperResources.VAT;
                    GSTRate = 17.5M;
                }
                else if (accountBook.Country.ToLower() == "afghanistan") { GSTName = WebHelperResources.SalesTax; GSTRate = 2M; }
                else if (accountBook.Country.ToLower() == "albania") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "algeria") { GSTName = WebHelperResources.VAT; GSTRate = 17M; }
                else if (accountBook.Country.ToLower() == "angola") { GSTName = WebHelperResources.ConsumptionTax; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "antigua and barbuda") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "argentina") { GSTName = WebHelperResources.VAT; GSTRate = 21M; }
                else if (accountBook.Country.ToLower() == "armenia") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "aruba") { GSTName = WebHelperResources.VAT; GSTRate = 3M; }
                else if (accountBook.Country.ToLower() == "austria") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "azerbaijan") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "bangladesh") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "barbados") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "belarus") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "belgium") { GSTName = WebHelperResources.VAT; GSTRate = 21M; }
                else if (accountBook.Country.ToLower() == "belize") { GSTName = WebHelperResources.GST; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "benin") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "bhutan") { GSTName = WebHelperResources.SalesTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "bolivia") { GSTName = WebHelperResources.VAT; GSTRate = 13M; }
                else if (accountBook.Country.ToLower() == "bosnia and herzegowina") { GSTName = WebHelperResources.VAT; GSTRate = 17M; }
                else if (accountBook.Country.ToLower() == "botswana") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "brazil") { GSTName = WebHelperResources.VAT; GSTRate = 17M; }
                else if (accountBook.Country.ToLower() == "bulgaria") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "burkina faso") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "burma") { GSTName = WebHelperResources.SalesTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "burundi") { GSTName = WebHelperResources.TransactionTax; GSTRate = 17M; }
                else if (accountBook.Country.ToLower() == "cambodia") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "cameroon") { GSTName = WebHelperResources.VAT; GSTRate = 19.25M; }
                else if (accountBook.Country.ToLower() == "cape verde") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "central african republic") { GSTName = WebHelperResources.VAT; GSTRate = 19M; }
                else if (accountBook.Country.ToLower() == "chad") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "chile") { GSTName = WebHelperResources.VAT; GSTRate = 19M; }
                else if (accountBook.Country.ToLower() == "colombia") { GSTName = WebHelperResources.VAT; GSTRate = 16M; }
                else if (accountBook.Country.ToLower() == "comoros") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "congo") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "congo, democratic republic") { GSTName = WebHelperResources.SalesTax; GSTRate = 13M; }
                else if (accountBook.Country.ToLower() == "cook islands") { GSTName = WebHelperResources.VAT; GSTRate = 12.5M; }
                else if (accountBook.Country.ToLower() == "costa rica") { GSTName = WebHelperResources.VAT; GSTRate = 13M; }
                else if (accountBook.Country.ToLower() == "cote d'ivoire") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "croatia") { GSTName = WebHelperResources.VAT; GSTRate = 23M; }
                else if (accountBook.Country.ToLower() == "cuba") { GSTName = WebHelperResources.SalesTax; GSTRate = 2.5M; }
                else if (accountBook.Country.ToLower() == "cyprus") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "czech republic") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "denmark") { GSTName = WebHelperResources.VAT; GSTRate = 25M; }
                else if (accountBook.Country.ToLower() == "djibouti") { GSTName = WebHelperResources.SalesTax; GSTRate = 8M; }
                else if (accountBook.Country.ToLower() == "dominica") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "dominican republic") { GSTName = WebHelperResources.VAT; GSTRate = 16M; }
                else if (accountBook.Country.ToLower() == "ecuador") { GSTName = WebHelperResources.VAT; GSTRate = 12M; }
                else if (accountBook.Country.ToLower() == "egypt") { GSTName = WebHelperResources.SalesTax; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "elsalvador") { GSTName = WebHelperResources.VAT; GSTRate = 13M; }
                else if (accountBook.Country.ToLower() == "equatorial guinea") { GSTName = WebHelperResources.SalesTax; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "eritrea") { GSTName = WebHelperResources.SalesTax; GSTRate = 4M; }
                else if (accountBook.Country.ToLower() == "estonia") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "ethiopia") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "faroe islands") { GSTName = WebHelperResources.VAT; GSTRate = 25M; }
                else if (accountBook.Country.ToLower() == "fiji") { GSTName = WebHelperResources.VAT; GSTRate = 12.5M; }
                else if (accountBook.Country.ToLower() == "finland") { GSTName = WebHelperResources.VAT; GSTRate = 23M; }
                else if (accountBook.Country.ToLower() == "france") { GSTName = WebHelperResources.VAT; GSTRate = 19.6M; }
                else if (accountBook.Country.ToLower() == "france,metropolitan") { GSTName = WebHelperResources.VAT; GSTRate = 19.6M; }
                else if (accountBook.Country.ToLower() == "gabon") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "gambia") { GSTName = WebHelperResources.SalesTax; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "georgia") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "germany") { GSTName = WebHelperResources.VAT; GSTRate = 19M; }
                else if (accountBook.Country.ToLower() == "ghana") { GSTName = WebHelperResources.VAT; GSTRate = 12.5M; }
                else if (accountBook.Country.ToLower() == "great britain") { GSTName = WebHelperResources.VAT; GSTRate = 17.5M; }
                else if (accountBook.Country.ToLower() == "greece") { GSTName = WebHelperResources.VAT; GSTRate = 23M; }
                else if (accountBook.Country.ToLower() == "greenland") { GSTName = WebHelperResources.VAT; GSTRate = 25M; }
                else if (accountBook.Country.ToLower() == "grenada") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "guadeloupe") { GSTName = WebHelperResources.VAT; GSTRate = 8.5M; }
                else if (accountBook.Country.ToLower() == "guam") { GSTName = WebHelperResources.UseTax; GSTRate = 4M; }
                else if (accountBook.Country.ToLower() == "guatemala") { GSTName = WebHelperResources.VAT; GSTRate = 12M; }
                else if (accountBook.Country.ToLower() == "guinea-bissau") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "guinea") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "guyana") { GSTName = WebHelperResources.VAT; GSTRate = 16M; }
                else if (accountBook.Country.ToLower() == "haiti") { GSTName = WebHelperResources.TurnoverTax; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "honduras") { GSTName = WebHelperResources.SalesTax; GSTRate = 12M; }
                else if (accountBook.Country.ToLower() == "hungary") { GSTName = WebHelperResources.VAT; GSTRate = 25M; }
                else if (accountBook.Country.ToLower() == "iceland") { GSTName = WebHelperResources.VAT; GSTRate = 25.5M; }
                else if (accountBook.Country.ToLower() == "indonesia") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "ireland") { GSTName = WebHelperResources.VAT; GSTRate = 21M; }
                else if (accountBook.Country.ToLower() == "isle of man") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "israel") { GSTName = WebHelperResources.VAT; GSTRate = 16M; }
                else if (accountBook.Country.ToLower() == "italy") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "ivory coast") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "jamaica") { GSTName = WebHelperResources.VAT; GSTRate = 16.5M; }
                else if (accountBook.Country.ToLower() == "japan") { GSTName = WebHelperResources.ConsumptionTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "jersey") { GSTName = WebHelperResources.GST; GSTRate = 3M; }
                else if (accountBook.Country.ToLower() == "jordan") { GSTName = WebHelperResources.SalesTax; GSTRate = 16M; }
                else if (accountBook.Country.ToLower() == "kampuchea") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "kazakhstan") { GSTName = WebHelperResources.VAT; GSTRate = 12M; }
                else if (accountBook.Country.ToLower() == "kenya") { GSTName = WebHelperResources.VAT; GSTRate = 16M; }
                else if (accountBook.Country.ToLower() == "north korea(people's republic of korea)") { GSTName = WebHelperResources.TurnoverTax; GSTRate = 2M; }
                else if (accountBook.Country.ToLower() == "south korea(republic of korea)") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "kyrgyzstan") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "laopeople's republic") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "lativia") { GSTName = WebHelperResources.VAT; GSTRate = 21M; }
                else if (accountBook.Country.ToLower() == "lebanon") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "lesotho") { GSTName = WebHelperResources.VAT; GSTRate = 14M; }
                else if (accountBook.Country.ToLower() == "lithuania") { GSTName = WebHelperResources.VAT; GSTRate = 21M; }
                else if (accountBook.Country.ToLower() == "luxembourg") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "macedonia") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "madagascar") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "malawi") { GSTName = WebHelperResources.VAT; GSTRate = 17.5M; }
                else if (accountBook.Country.ToLower() == "malaysia") { GSTName = WebHelperResources.SalesTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "mali") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "malta") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "marshallislands") { GSTName = WebHelperResources.SalesTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "martinique") { GSTName = WebHelperResources.VAT; GSTRate = 8.5M; }
                else if (accountBook.Country.ToLower() == "mauritania") { GSTName = WebHelperResources.VAT; GSTRate = 14M; }
                else if (accountBook.Country.ToLower() == "mauritius") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "micronesia") { GSTName = WebHelperResources.SalesTax; GSTRate = 3M; }
                else if (accountBook.Country.ToLower() == "mexico") { GSTName = WebHelperResources.VAT; GSTRate = 16M; }
                else if (accountBook.Country.ToLower() == "moldova") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "monaco") { GSTName = WebHelperResources.VAT; GSTRate = 19.6M; }
                else if (accountBook.Country.ToLower() == "mongolia") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "montenegro") { GSTName = WebHelperResources.VAT; GSTRate = 17M; }
                else if (accountBook.Country.ToLower() == "montserrat") { GSTName = WebHelperResources.ConsumptionTax; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "morocco") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "mozambique") { GSTName = WebHelperResources.VAT; GSTRate = 17M; }
                else if (accountBook.Country.ToLower() == "myanmar") { GSTName = WebHelperResources.SalesTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "namibia") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "nepal") { GSTName = WebHelperResources.VAT; GSTRate = 13M; }
                else if (accountBook.Country.ToLower() == "netherlands antilles") { GSTName = WebHelperResources.TurnoverTax; GSTRate = 3M; }
                else if (accountBook.Country.ToLower() == "netherlands") { GSTName = WebHelperResources.VAT; GSTRate = 19M; }
                else if (accountBook.Country.ToLower() == "nicaragua") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "niger") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "nigeria") { GSTName = WebHelperResources.VAT; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "norway") { GSTName = WebHelperResources.VAT; GSTRate = 25M; }
                else if (accountBook.Country.ToLower() == "pakistan") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "panama") { GSTName = WebHelperResources.VAT; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "papua new guinea") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "paraguay") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "peru") { GSTName = WebHelperResources.VAT; GSTRate = 19M; }
                else if (accountBook.Country.ToLower() == "philippines") { GSTName = WebHelperResources.VAT; GSTRate = 12M; }
                else if (accountBook.Country.ToLower() == "poland") { GSTName = WebHelperResources.VAT; GSTRate = 22M; }
                else if (accountBook.Country.ToLower() == "portugal") { GSTName = WebHelperResources.VAT; GSTRate = 21M; }
                else if (accountBook.Country.ToLower() == "puertorico") { GSTName = WebHelperResources.VAT; GSTRate = 7M; }
                else if (accountBook.Country.ToLower() == "reunion") { GSTName = WebHelperResources.VAT; GSTRate = 8.5M; }
                else if (accountBook.Country.ToLower() == "romania") { GSTName = WebHelperResources.VAT; GSTRate = 24M; }
                else if (accountBook.Country.ToLower() == "russianfederation") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "rwanda") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "samoa") { GSTName = WebHelperResources.GST; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "sao tome and principe") { GSTName = WebHelperResources.SalesTax; GSTRate = 6M; }
                else if (accountBook.Country.ToLower() == "senegal") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "serbia") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "seychelles") { GSTName = WebHelperResources.VAT; GSTRate = 12M; }
                else if (accountBook.Country.ToLower() == "sierraleone") { GSTName = WebHelperResources.SalesTax; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "slovakia") { GSTName = WebHelperResources.VAT; GSTRate = 19M; }
                else if (accountBook.Country.ToLower() == "slovenia") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "solomonislands") { GSTName = WebHelperResources.SalesTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "somalia") { GSTName = WebHelperResources.SalesTax; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "south africa") { GSTName = WebHelperResources.VAT; GSTRate = 14M; }
                else if (accountBook.Country.ToLower() == "spain") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "srilanka") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "saintlucia") { GSTName = WebHelperResources.ConsumptionTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "sudan") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "suriname") { GSTName = WebHelperResources.VAT; GSTRate = 8M; }
                else if (accountBook.Country.ToLower() == "swaziland") { GSTName = WebHelperResources.SalesTax; GSTRate = 14M; }
                else if (accountBook.Country.ToLower() == "sweden") { GSTName = WebHelperResources.VAT; GSTRate = 25M; }
                else if (accountBook.Country.ToLower() == "switzerland") { GSTName = WebHelperResources.VAT; GSTRate = 7.6M; }
                else if (accountBook.Country.ToLower() == "tahiti") { GSTName = WebHelperResources.VAT; GSTRate = 2M; }
                else if (accountBook.Country.ToLower() == "taiwan") { GSTName = WebHelperResources.VAT; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "tajikistan") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "tanzania") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "thailand") { GSTName = WebHelperResources.VAT; GSTRate = 7M; }
                else if (accountBook.Country.ToLower() == "togo") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "tonga") { GSTName = WebHelperResources.SalesTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "trinidad and tobago") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else if (accountBook.Country.ToLower() == "tunisia") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "turkey") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "turkmenistan") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "tuvalu") { GSTName = WebHelperResources.SalesTax; GSTRate = 5M; }
                else if (accountBook.Country.ToLower() == "uganda") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "ukraine") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "upper volta") { GSTName = WebHelperResources.VAT; GSTRate = 18M; }
                else if (accountBook.Country.ToLower() == "uruguay") { GSTName = WebHelperResources.VAT; GSTRate = 22M; }
                else if (accountBook.Country.ToLower() == "uzbekistan") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "vanuatu") { GSTName = WebHelperResources.VAT; GSTRate = 12.5M; }
                else if (accountBook.Country.ToLower() == "venezuela") { GSTName = WebHelperResources.VAT; GSTRate = 12M; }
                else if (accountBook.Country.ToLower() == "vietnam") { GSTName = WebHelperResources.VAT; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "wake island") { GSTName = WebHelperResources.SalesTax; GSTRate = 4.5M; }
                else if (accountBook.Country.ToLower() == "wallis and futunaislands") { GSTName = WebHelperResources.VAT; GSTRate = 2M; }
                else if (accountBook.Country.ToLower() == "western sahara") { GSTName = WebHelperResources.VAT; GSTRate = 20M; }
                else if (accountBook.Country.ToLower() == "western samoa") { GSTName = WebHelperResources.GST; GSTRate = 10M; }
                else if (accountBook.Country.ToLower() == "yemen") { GSTName = WebHelperResources.ConsumptionTax; GSTRate = 0.5M; }
                else if (accountBook.Country.ToLower() == "zaire") { GSTName = WebHelperResources.SalesTax; GSTRate = 13M; }
                else if (accountBook.Country.ToLower() == "zambia") { GSTName = WebHelperResources.VAT; GSTRate = 17.5M; }
                else if (accountBook.Country.ToLower() == "zimbabwe") { GSTName = WebHelperResources.VAT; GSTRate = 15M; }
                else
                {
                    // A country missing from the table gets a non-empty sales tax label with a
                    // zero rate, unlike a missing account book, which leaves the label empty.
                    GSTName = WebHelperResources.SalesTax;
                    GSTRate = 0.00M;
                }
            }
            // The profile is looked up even when the account book was not found, so a saved rate
            // still applies in that case.
            SystemProfile item = systemProfileService.GetSystemProfile(IDAB, BusinessType.Base, BusinessItem.TaxRate);
            if (item != null)
            {
                // The stored value is parsed with the current thread culture; a value that does
                // not parse sets GSTRate to 0 rather than keeping the table rate.
                decimal.TryParse(item.Value, out GSTRate);
            }
            else
            {
                // With no profile yet, the computed rate is saved as text in the current culture's
                // format. For example, 10.00M is written as "10.00" because decimal keeps its
                // scale, and a comma-decimal culture would write "10,00".
                item = new SystemProfile
                {
                    IDAB = IDAB,
                    SystemType = BusinessType.Base,
                    Key = BusinessItem.TaxRate,
                    Value = GSTRate.ToString()
                };
                systemProfileService.SaveSystemProfile(item);
            }
        }

        /// <summary>
        /// Lenient conversion for request or session text: null, empty or non-numeric input and
        /// values outside the long range all give 0. Example: "42" gives 42, while "4.2" gives 0.
        /// </summary>
        public long GetLongByString(string value)
        {
            long number = 0;
            if (!string.IsNullOrEmpty(value))
            {
                long.TryParse(value, out number);
            }
            return number;
        }

        /// <summary>
        /// Same rules as GetLongByString for decimals, parsed with the current thread culture.
        /// Because group separators are accepted, "1,5" reads as 15 under en-gb but as 1.5 under a
        /// culture that uses the comma for decimals.
        /// </summary>
        public decimal GetDecimalByString(string value)
        {
            decimal number = 0;
            if (!string.IsNullOrEmpty(value))
            {
                decimal.TryParse(value, out number);
            }
            return number;
        }

        /// <summary>
        /// Parses a date using the culture named in the WA_Language cookie, falling back to en-gb,
        /// regardless of the current thread culture. An empty value gives the current time. A value
        /// that does not parse gives DateTime.MinValue, because TryParse overwrites the
        /// DateTime.Now default on failure.
        /// </summary>
        public DateTime GetDateByString(string value)
        {
            string WA_Language = "en-gb";
            HttpCookie cookie = HttpContext.Current.Request.Cookies.Get("WA_Language");
            if (cookie != null)
            {
                WA_Language = cookie.Value;
            }
            // useUserOverride false ignores machine-level regional overrides, so parsing depends
            // only on the culture name: under en-gb, for example, a slash date such as 02/01 is
            // read day first. A cookie holding an unknown culture name makes this constructor
            // throw.
            CultureInfo culture = new CultureInfo(WA_Language, false);
            DateTime date = DateTime.Now;
            if (!string.IsNullOrEmpty(value))
            {
                DateTime.TryParse(value, culture, DateTimeStyles.None, out date);
            }
            return date;
        }

        /// <summary>
        /// Calls GetSessionIDAB, so it carries that method's culture change and possible cookie
        /// restore; it returns "" when no book ID is known.
        /// </summary>
        public string GetCompanyName()
        {
            string name = "";
            long IDAB = GetSessionIDAB();
            if (IDAB > 0)
            {
                // A positive ID for which the service finds no account book makes the .Name access
                // throw a NullReferenceException.
                name = accountBookService.GetAccountBookByIDAB(IDAB).Name;
            }
            return name;
        }

        /// <summary>
        /// Reads the inventory lines of a sales or purchase bill from session. Invoice reads the
        /// sales key, while Purchase and the "con" alias both read the purchase key. Every other
        /// type, including null or empty, gets a new empty list and session is not touched.
        /// </summary>
        public List<BillEntryInv> GetInventoryEntries(string type)
        {
            string sessionName = "";
            List<BillEntryInv> invEntries = new List<BillEntryInv>();

            if (string.IsNullOrEmpty(type))
            {
                return invEntries;
            }
            else if (type == BusinessType.Invoice)
            {
                sessionName = SessionName.SalesInvEntries;
            }
            else if (type == BusinessType.Purchase || type == "con")
            {
                sessionName = SessionName.PurchaseInvEntries;
            }
            else
            {
                return invEntries;
            }

            if (HttpContext.Current.Session[sessionName] != null)
            {
                // The cast expects a List<BillEntryInv>; any other object stored under the key
                // makes it throw InvalidCastException.
                invEntries = (List<BillEntryInv>)HttpContext.Current.Session[sessionName];
            }
            else
            {
                // Clear on the freshly created list changes nothing; the caller simply receives an
                // empty list when nothing is stored.
                invEntries.Clear();
            }
            return invEntries;
        }

        /// <summary>
        /// Reads the account lines of a bill from session, mapping each supported type to its own
        /// key, with "con" sharing the purchase key. Quotation and PurchaseOrder are not in this
        /// chain and get an empty list; their lines are read through GetOrderAccountEntries.
        /// Unknown, null or empty types also return a new empty list without reading session.
        /// </summary>
        public List<BillEntryAccount> GetAccountEntries(string type)
        {
            string sessionName = "";
            List<BillEntryAccount> accountEntries = new List<BillEntryAccount>();

            if (string.IsNullOrEmpty(type))
            {
                return accountEntries;
            }
            else if (type == BusinessType.Invoice)
            {
                sessionName = SessionName.SalesEntries;
            }
            else if (type == BusinessType.Purchase || type == "con")
            {
                sessionName = SessionName.PurchaseEntries;
            }
            else if (type == BusinessType.Receipt)
            {
                sessionName = SessionName.ReceiptEntries;
            }
            else if (type == BusinessType.Payment)
            {
                sessionName = SessionName.PaymentEntries;
            }
            else if (type == BusinessType.PaymentExp)
            {
                sessionName = SessionName.PaymentExpEntries;
            }
            else if (type == BusinessType.ReceiptDe)
            {
                sessionName = SessionName.ReceiptDeEntries;
            }
            else if (type == BusinessType.PaymentDe)
            {
                sessionName = SessionName.PaymentDeEntries;
            }
            else if (type == BusinessType.PaymentExpDe)
            {
                sessionName = SessionName.PaymentExpDeEntries;
            }
            else if (type == BusinessType.Expenses)
            {
                sessionName = SessionName.ExpenseEntries;
            }
            else if (type == BusinessType.Voucher)
            {
                sessionName = SessionName.VoucherEntries;
            }
            else if (type == BusinessType.QTVoucher)
            {
                // QTVoucher lines are kept under the general accounting key rather than a key
                // named after the type.
                sessionName = SessionName.GeneralAccountingEntries;
            }
            else
            {
                return accountEntries;
            }
            if (HttpContext.Current.Session[sessionName] != null)
            {
                // As with the inventory list, the stored object must be a List<BillEntryAccount>,
                // or the cast throws.
                accountEntries = (List<BillEntryAccount>)HttpContext.Current.Session[sessionName];
            }
            else
            {
                accountEntries.Clear();
            }
            return accountEntries;
        }

        /// <summary>
        /// Recomputes a bill's totals from the session lines for the given type. Only Common
        /// account lines count. A line with linked inventory rows takes its Amount from them;
        /// otherwise its own Amount is used. Rate converts into the second currency and GST is a
        /// percentage. Computed amounts are written back onto the line and row objects as the loop
        /// goes.
        /// </summary>
        public BillJson GetBillTotal(string type, decimal Rate, decimal GST, long EntryID)
        {
            BillJson bill = new BillJson();
            bill.Rate = Rate;
            bill.GST = GST;
            bill.EntryID = EntryID;
            // An unknown type yields no lines, so every sum keeps BillJson's starting value and
            // EntryCount becomes 0.
            IList<BillEntryAccount> accountEntries = GetAccountEntries(type);
            // Lines of any other entry type are skipped entirely and add nothing to the totals or
            // to EntryCount.
            IEnumerable<BillEntryAccount> tmpAccountEntries = accountEntries.Where(c => c.EntryType == EntryType.Common);
            IList<BillEntryInv> invEntries = GetInventoryEntries(type);
            IEnumerable<BillEntryInv> tmpInvEntries;
            bill.EntryTotal = 0;
            bill.EntryDisTotal = 0;
            // EntryCount counts Common account lines only, whether or not they have inventory
            // rows.
            bill.EntryCount = tmpAccountEntries.Count();
            foreach (BillEntryAccount entry in tmpAccountEntries)
            {
                // Inventory rows belong to an account line when AccountEntryID equals its EntryID;
                // rows whose AccountEntryID matches no Common line are never summed.
                tmpInvEntries = invEntries.Where(c => c.AccountEntryID == entry.EntryID);
                if (tmpInvEntries.Count() > 0)
                {
                    // The account line's own Amount is discarded and rebuilt as the sum of its
                    // rows' rounded amounts.
                    entry.Amount = 0;
                    foreach (BillEntryInv item in tmpInvEntries)
                    {
                        // Each step rounds to two places with Math.Round's default banker's
                        // rounding. Example: Price 9.99, Qty 3, Rate 1.5, GST 10 gives Amount
                        // 29.97, CurAmount round(44.955) = 44.96 and Tax round(4.496) = 4.50.
                        item.Amount = Math.Round(item.Price * item.Qty, 2);
                        item.CurAmount = Math.Round(item.Amount * bill.Rate, 2);
                        // Tax is rounded per row and then summed, so GSTTotal can differ by a cent
                        // from the tax worked out once on CurTotal.
                        item.Tax = Math.Round(item.CurAmount * bill.GST / 100, 2);
                        entry.Amount += item.Amount;
                        bill.Total += item.Amount;
                        bill.CurTotal += item.CurAmount;
                        bill.GSTTotal += item.Tax;
                    }
                }
                else
                {
                    // A line without inventory rows keeps its stored Amount and only has CurAmount
                    // refreshed; its tax is added to GSTTotal but not stored on the line.
                    entry.CurAmount = Math.Round(entry.Amount * bill.Rate, 2);
                    bill.Total += entry.Amount;
                    bill.CurTotal += entry.CurAmount;
                    bill.GSTTotal += Math.Round(entry.CurAmount * bill.GST / 100, 2);
                }
                // Per-line fields are filled only for the line whose EntryID matches; with no
                // match, EntryTotal and EntryDisTotal stay at the 0 set above.
                if (bill.EntryID == entry.EntryID)
                {
                    bill.EntryTotal = entry.Amount;
                    bill.EntryDiscount = entry.Discount;
                    bill.EntryDisTotal = entry.DisAmount;
                    bill.InvCount = tmpInvEntries.Count();
                    // A line driven by inventory rows reports zero discount and zero discounted
                    // total, since its amount comes from the rows.
                    if (bill.InvCount > 0)
                    {
                        bill.EntryDiscount = 0;
                        bill.EntryDisTotal = 0;
                    }
                }
            }
            return bill;
        }

        /// <summary>
        /// Takes request field names, not values. Each string names a field looked up through
        /// HttpContext.Current.Request, which searches the query string, form, cookies and server
        /// variables in turn.
        /// </summary>
        public BillJson GetBillTotal(string type, string Rate, string GST, long EntryID)
        {
            decimal dRate = 1.0m;
            decimal dGST = 0.0m;
            // A missing type field returns an empty BillJson without reading session.
            if (string.IsNullOrEmpty(HttpContext.Current.Request[type]))
            {
                return new BillJson();
            }
            // The rate must be present, numeric and non-zero; any failure returns an empty
            // BillJson. Example: a rate of "0" or "abc" both end here.
            if (string.IsNullOrEmpty(HttpContext.Current.Request[Rate]) || !decimal.TryParse(HttpContext.Current.Request[Rate].ToString(), out dRate) || dRate == 0)
            {
                return new BillJson();
            }
            // The empty block means a missing or non-numeric GST value leaves dGST at 0, since
            // TryParse writes 0 on failure, so the totals come back with no tax instead of
            // failing.
            if (string.IsNullOrEmpty(HttpContext.Current.Request[GST]) || !decimal.TryParse(HttpContext.Current.Request[GST].ToString(), out dGST))
            {
            }
            // Passes the request value of the type field, not its name, to the decimal overload.
            return GetBillTotal(HttpContext.Current.Request[type], dRate, dGST, EntryID);
        }

        /// <summary>
        /// Stores account lines in session under the key for the type. Quotation and PurchaseOrder
        /// map to the order keys that GetOrderAccountEntries reads. Any type not listed, including
        /// Invoice, null and the "con" alias, writes to the sales key.
        /// </summary>
        public void SetAccountEntries(string type, List<BillEntryAccount> accountEntries)
        {
            string sessionName = SessionName.SalesEntries;
            if (type == BusinessType.Purchase)
            {
                sessionName = SessionName.PurchaseEntries;
            }
            else if (type == BusinessType.Receipt)
            {
                sessionName = SessionName.ReceiptEntries;
            }
            else if (type == BusinessType.Payment)
            {
                sessionName = SessionName.PaymentEntries;
            }
            else if (type == BusinessType.PaymentExp)
            {
                sessionName = SessionName.PaymentExpEntries;
            }
            else if (type == BusinessType.ReceiptDe)
            {
                sessionName = SessionName.ReceiptDeEntries;
            }
            else if (type == BusinessType.PaymentExpDe)
            {
                sessionName = SessionName.PaymentExpDeEntries;
            }
            else if (type == BusinessType.PaymentDe)
            {
                sessionName = SessionName.PaymentDeEntries;
            }
            else if (type == BusinessType.Quotation)
            {
                sessionName = SessionName.SalesOrderEntries;
            }
            else if (type == BusinessType.PurchaseOrder)
            {
                sessionName = SessionName.PurchaseOrderEntries;
            }
            else if (type == BusinessType.Expenses)
            {
                sessionName = SessionName.ExpenseEntries;
            }
            else if (type == BusinessType.Voucher)
            {
                sessionName = SessionName.VoucherEntries;
            }
            else if (type == BusinessType.QTVoucher)
            {
                sessionName = SessionName.GeneralAccountingEntries;
            }
            // A null list stores null, which the Get methods treat like an absent key and answer
            // with an empty list.
            HttpContext.Current.Session[sessionName] = accountEntries;
        }

        /// <summary>
        /// Only Purchase, Quotation and PurchaseOrder are told apart here; every other type,
        /// including the "con" alias, writes to the sales inventory key.
        /// </summary>
        public void SetInventoryEntries(string type, List<BillEntryInv> invEntries)
        {
            string sessionName = SessionName.SalesInvEntries;
            if (type == BusinessType.Purchase)
            {
                sessionName = SessionName.PurchaseInvEntries;
            }
            else if (type == BusinessType.Quotation)
            {
                sessionName = SessionName.SalesOrderInvEntries;
            }
            else if (type == BusinessType.PurchaseOrder)
            {
                sessionName = SessionName.PurchaseOrderInvEntries;
            }
            HttpContext.Current.Session[sessionName] = invEntries;
        }

        /// <summary>
        /// Turns bill inventory lines into return records stored for a receipt or payment. Each
        /// record takes the bill and entry it returns from ReturnBillID and ReturnEntryID, and
        /// starts with OldQty equal to Qty, both copied from the line's Qty. A null list throws at
        /// the loop, while an empty list stores an empty list.
        /// </summary>
        public void SetReturnInventoryEntries(string type, List<BillEntryInv> invEntries)
        {
            List<ReturnInventory> re = new List<ReturnInventory>();
            // Receipt is the default, so any type other than Payment, not only Receipt, writes to
            // the receipt key.
            string sessionName = SessionName.ReceiptInvEntries;
            if (type == BusinessType.Payment)
            {
                sessionName = SessionName.PaymentInvEntries;
            }
            else if (type == BusinessType.Receipt)
            {
                sessionName = SessionName.ReceiptInvEntries;
            }
            foreach (BillEntryInv item in invEntries)
            {
                re.Add(new ReturnInventory { IDBill = item.ReturnBillID, IDBillEntryInv = item.ReturnEntryID, OldQty = item.Qty, Qty = item.Qty });
            }
            HttpContext.Current.Session[sessionName] = re;
        }

        /// <summary>
        /// Keeps the incoming lines unchanged, not converted to ReturnInventory records, under the
        /// "Old" receipt or payment key, again with receipt as the default.
        /// </summary>
        public void SetReturnInventoryEntriesOld(string type, List<BillEntryInv> invEntries)
        {
            List<ReturnInventory> re = new List<ReturnInventory>();
            string sessionName = SessionName.ReceiptInvEntriesOld;
            if (type == BusinessType.Payment)
            {
                sessionName = SessionName.PaymentInvEntriesOld;
            }
            else if (type == BusinessType.Receipt)
            {
                sessionName = SessionName.ReceiptInvEntriesOld;
            }
            HttpContext.Current.Session[sessionName] = invEntries;
        }

        /// <summary>
        /// Order counterpart of GetInventoryEntries: Quotation reads the sales order key and
        /// PurchaseOrder the purchase order key. Other types get a new empty list and session is
        /// not read.
        /// </summary>
        public List<OrderEntryInv> GetOrderInventoryEntries(string type)
        {
            string sessionName = "";
            List<OrderEntryInv> invEntries = new List<OrderEntryInv>();

            if (string.IsNullOrEmpty(type))
            {
                return invEntries;
            }
            else if (type == BusinessType.Quotation)
            {
                sessionName = SessionName.SalesOrderInvEntries;
            }
            else if (type == BusinessType.PurchaseOrder)
            {
                sessionName = SessionName.PurchaseOrderInvEntries;
            }
            else
            {
                return invEntries;
            }

            if (HttpContext.Current.Session[sessionName] != null)
            {
                // Expects a List<OrderEntryInv> under the key; a different list type stored there
                // makes the cast throw InvalidCastException.
                invEntries = (List<OrderEntryInv>)HttpContext.Current.Session[sessionName];
            }
            else
            {
                invEntries.Clear();
            }
            return invEntries;
        }

        /// <summary>
        /// Order counterpart of GetAccountEntries, for Quotation and PurchaseOrder only; other
        /// types return a new empty list.
        /// </summary>
        public List<OrderEntryAccount> GetOrderAccountEntries(string type)
        {
            string sessionName = "";
            List<OrderEntryAccount> accountEntries = new List<OrderEntryAccount>();

            if (string.IsNullOrEmpty(type))
            {
                return accountEntries;
            }
            else if (type == BusinessType.Quotation)
            {
                sessionName = SessionName.SalesOrderEntries;
            }
            else if (type == BusinessType.PurchaseOrder)
            {
                sessionName = SessionName.PurchaseOrderEntries;
            }
            else
            {
                return accountEntries;
            }
            if (HttpContext.Current.Session[sessionName] != null)
            {
                // The stored object must be a List<OrderEntryAccount> for this cast to succeed.
                accountEntries = (List<OrderEntryAccount>)HttpContext.Current.Session[sessionName];
            }
            else
            {
                accountEntries.Clear();
            }
            return accountEntries;
        }

        /// <summary>
        /// Any type other than PurchaseOrder writes to the sales order key; the Quotation branch
        /// only repeats that default.
        /// </summary>
        public void SetOrderAccountEntries(string type, List<OrderEntryAccount> accountEntries)
        {
            string sessionName = SessionName.SalesOrderEntries;
            if (type == BusinessType.Quotation)
            {
                sessionName = SessionName.SalesOrderEntries;
            }
            else if (type == BusinessType.PurchaseOrder)
            {
                sessionName = SessionName.PurchaseOrderEntries;
            }
            HttpContext.Current.Session[sessionName] = accountEntries;
        }

        /// <summary>
        /// Quotation and PurchaseOrder pick the order inventory keys; any other type falls back to
        /// the SalesInvEntries key.
        /// </summary>
        public void SetOrderInventoryEntries(string type, List<OrderEntryInv> invEntries)
        {
            string sessionName = SessionName.SalesInvEntries;
            if (type == BusinessType.Quotation)
            {
                sessionName = SessionName.SalesOrderInvEntries;
            }
            else if (type == BusinessType.PurchaseOrder)
            {
                sessionName = SessionName.PurchaseOrderInvEntries;
            }
            HttpContext.Current.Session[sessionName] = invEntries;
        }

        /// <summary>
        /// Same calculation as the decimal GetBillTotal, over the order lists, with the same
        /// rounding, per-row tax and selected-line fields; EntryCount is not filled here.
        /// </summary>
        public BillJson GetOrderTotal(string type, decimal Rate, decimal GST, long EntryID)
        {
            BillJson bill = new BillJson();
            bill.Rate = Rate;
            bill.GST = GST;
            bill.EntryID = EntryID;
            IList<OrderEntryAccount> accountEntries = GetOrderAccountEntries(type);
            IEnumerable<OrderEntryAccount> tmpAccountEntries = accountEntries.Where(c => c.EntryType == EntryType.Common);
            IList<OrderEntryInv> invEntries = GetOrderInventoryEntries(type);
            IEnumerable<OrderEntryInv> tmpInvEntries;
            bill.EntryTotal = 0;
            bill.EntryDisTotal = 0;
            foreach (OrderEntryAccount entry in tmpAccountEntries)
            {
                // Inventory rows link to their order line by AccountEntryID, as in GetBillTotal.
                tmpInvEntries = invEntries.Where(c => c.AccountEntryID == entry.EntryID);
                if (tmpInvEntries.Count() > 0)
                {
                    entry.Amount = 0;
                    foreach (OrderEntryInv item in tmpInvEntries)
                    {
                        // Banker's rounding applies here too. Example: Price 2.345 and Qty 1 give
                        // 2.34, not 2.35, because the tie goes to the even digit.
                        item.Amount = Math.Round(item.Price * item.Qty, 2);
                        item.CurAmount = Math.Round(item.Amount * bill.Rate, 2);
                        item.Tax = Math.Round(item.CurAmount * bill.GST / 100, 2);
                        entry.Amount += item.Amount;
                        bill.Total += item.Amount;
                        bill.CurTotal += item.CurAmount;
                        bill.GSTTotal += item.Tax;
                    }
                }
                else
                {
                    entry.CurAmount = Math.Round(entry.Amount * bill.Rate, 2);
                    bill.Total += entry.Amount;
                    bill.CurTotal += entry.CurAmount;
                    bill.GSTTotal += Math.Round(entry.CurAmount * bill.GST / 100, 2);
                }
                // Selected-line fields work as in GetBillTotal, and a line with inventory rows
                // reports zero discount.
                if (bill.EntryID == entry.EntryID)
                {
                    bill.EntryTotal = entry.Amount;
                    bill.EntryDiscount = entry.Discount;
                    bill.EntryDisTotal = entry.DisAmount;
                    bill.InvCount = tmpInvEntries.Count();
                    if (bill.InvCount > 0)
                    {
                        bill.EntryDiscount = 0;
                        bill.EntryDisTotal = 0;
                    }
                }
            }
            return bill;
        }

        /// <summary>
        /// Request field name wrapper around GetOrderTotal with the same checks: a missing type, or
        /// a missing, non-numeric or zero rate, returns an empty BillJson, and a bad GST value
        /// counts as 0.
        /// </summary>
        public BillJson GetOrderTotal(string type, string Rate, string GST, long EntryID)
        {
            decimal dRate = 1.0m;
            decimal dGST = 0.0m;
            if (string.IsNullOrEmpty(HttpContext.Current.Request[type]))
            {
                return new BillJson();
            }
            if (string.IsNullOrEmpty(HttpContext.Current.Request[Rate]) || !decimal.TryParse(HttpContext.Current.Request[Rate].ToString(), out dRate) || dRate == 0)
            {
                return new BillJson();
            }
            if (string.IsNullOrEmpty(HttpContext.Current.Request[GST]) || !decimal.TryParse(HttpContext.Current.Request[GST].ToString(), out dGST))
            {
            }
            return GetOrderTotal(HttpContext.Current.Request[type], dRate, dGST, EntryID);
        }

        /// <summary>
        /// True only when the IsWebSite app setting is exactly "true" in lowercase; "True", a
        /// missing key or any other value means false. Many members branch on this to choose
        /// between the web site (Main) pages and the Soft pages.
        /// </summary>
        public bool IsWebSite()
        {
            bool bIsWebSite = false;
            if (System.Configuration.ConfigurationManager.AppSettings["IsWebSite"] != null &&
                System.Configuration.ConfigurationManager.AppSettings["IsWebSite"].ToString() == "true")
            {
                bIsWebSite = true;
            }
            return bIsWebSite;
        }

        //是否显示进销存配置选项
        public bool IsShowPurchaseSoft()
        {
            // Shows the option only outside web site mode and only when the stored IsTrial value
            // is exactly "true"; a null or any other value hides it.
            bool show = false;
            string isTrialStr = inforService.GetInfor("IsTrial");
            if (!IsWebSite() && isTrialStr == "true")
            {
                show = true;
            }
            return show;
        }

        /// <summary>
        /// Counts down a 90-day trial from the stored StartDate. Example: a start 10 days ago gives
        /// 80, while a start 95 days ago gives -5, which is clamped to 0.
        /// </summary>
        public int GetRemainDay()
        {
            int remainDay = 90;

            DateTime start;
            // A missing or unparseable StartDate leaves 90, which passes the range check below, so
            // an unknown start reads as a full trial.
            if (DateTime.TryParse(inforService.GetInfor("StartDate"), out start))
            {
                // TimeSpan.Days truncates toward zero, so a start 23 hours ago counts as 0 days,
                // and one 1.5 days in the future counts as -1, giving 91.
                remainDay = remainDay - DateTime.Now.Subtract(start).Days;
            }
            if (remainDay <= 0 || remainDay > 90)
            {
                // A count above 90 only arises when StartDate lies in the future; such counts and
                // any count at or below 0 both become 0.
                remainDay = 0;
            }
            return remainDay;
        }

        /// <summary>
        /// Returns the ID of the account the service finds for the given nature, or 0 when it finds
        /// none.
        /// </summary>
        public long GetDefaultAccountID(long IDAB, string nature)
        {
            long IDAcct = 0;
            Account Account = null;
            Account = this.accountService.GetAccountByNature(IDAB, nature);
            if (Account != null)
            {
                IDAcct = Account.IDAcct;
            }
            return IDAcct;
        }

        /// <summary>
        /// Picks the first inventory in the order the service returns them, and returns 0 when the
        /// book has none.
        /// </summary>
        public long GetDefaultInventoryID(long IDAB)
        {
            long IDInv = 0;
            IList<Inventory> Inventories = this.inventoryService.GetInventories(IDAB);
            if (Inventories.Count > 0)
            {
                IDInv = Inventories[0].IDInv;
            }
            return IDInv;
        }

        /// <summary>
        /// Formats the account as its NO, a space and its Name; the result is "" when no account
        /// has that nature.
        /// </summary>
        public string GetDefaultAccountName(long IDAB, string nature)
        {
            string NOName = "";
            Account Account = null;
            Account = this.accountService.GetAccountByNature(IDAB, nature);
            if (Account != null)
            {
                NOName = Account.NO + " " + Account.Name;
            }
            return NOName;
        }

        /// <summary>
        /// Uses the same first-item rule as GetDefaultInventoryID and formats the result as NO, a
        /// space and Name, or "" when the list is empty.
        /// </summary>
        public string GetDefaultInventoryName(long IDAB)
        {
            string NOName = "";
            IList<Inventory> Inventories = this.inventoryService.GetInventories(IDAB);
            if (Inventories.Count > 0)
            {
                NOName = Inventories[0].NO + " " + Inventories[0].Name;
            }
            return NOName;
        }

        /// <summary>
        /// Checks one operation on one object for the session user. Only an IsAccessRight of
        /// exactly 0 denies; any other value allows. A missing IDUser session key throws at
        /// ToString, and a non-numeric one sends user 0 to the lookup.
        /// </summary>
        public bool GetObjectAccess(long IDAB, string ObjectNO, string Operate)
        {
            bool bIsAccessRight = true;
            long IDUser = 0;
            long.TryParse(HttpContext.Current.Session[SessionName.IDUser].ToString(), out IDUser);
            AccessRight AccessRight = this.accessRightService.GetAccessRight(IDAB, IDUser, ObjectNO, Operate);
            if (AccessRight.IsAccessRight == 0)
            {
                bIsAccessRight = false;
            }
            return bIsAccessRight;
        }

        /// <summary>
        /// Decides which tax label a bill shows. Expenses always get the TaxCharged label. For
        /// other types the given label is kept for countries in the list below and blanked for all
        /// others, and on purchase bills and purchase orders a kept SalesTax label becomes
        /// PurchaseTax.
        /// </summary>
        public string GetGSTName(long IDAB, string type, string gstName)
        {
            string name = gstName;
            // The account book is read before the Expenses check, so even expense calls need a
            // book with a Country; a null book or a null Country throws.
            string country = accountBookService.GetAccountBookByIDAB(IDAB).Country;
            if (type == BusinessType.Expenses)
            {
                return name = WebHelperResources.TaxCharged;
            }

            // This list is written separately from the table in GetGST and does not match it name
            // for name, so adding or renaming a country means checking both, and GetGSTNameList as
            // well.
            if (country.ToLower() != CountryName.Australia.ToLower() && country.ToLower() != CountryName.Canada.ToLower() && country.ToLower() != CountryName.English.ToLower()
                     && country.ToLower() != CountryName.India.ToLower() && country.ToLower() != CountryName.NewZealand.ToLower() && country.ToLower() != CountryName.USA.ToLower()
                     && country.ToLower() != "afghanistan" && country.ToLower() != "albania" && country.ToLower() != "algeria" && country.ToLower() != "angola"
                     && country.ToLower() != "antigua and barbuda" && country.ToLower() != "argentina" && country.ToLower() != "armenia" && country.ToLower() != "aruba"
                     && country.ToLower() != "austria" && country.ToLower() != "azerbaijan" && country.ToLower() != "bangladesh" && country.ToLower() != "barbados"
                     && country.ToLower() != "belarus" && country.ToLower() != "belgium" && country.ToLower() != "belize" && country.ToLower() != "benin"
                     && country.ToLower() != "bhutan" && country.ToLower() != "bolivia" && country.ToLower() != "bosnia and herzegowina" && country.ToLower() != "botswana"
                     && country.ToLower() != "brazil" && country.ToLower() != "bulgaria" && country.ToLower() != "burkina faso" && country.ToLower() != "burma"
                     && country.ToLower() != "burundi" && country.ToLower() != "cambodia" && country.ToLower() != "cameroon" && country.ToLower() != "canton and enderbury islands"
                     && country.ToLower() != "cape verde" && country.ToLower() != "central african republic" && country.ToLower() != "chad"
                     && country.ToLower() != "chile" && country.ToLower() != "colombia" && country.ToLower() != "comoros" && country.ToLower() != "congo"
                     && country.ToLower() != "congo, democratic republic" && country.ToLower() != "cook islands" && country.ToLower() != "costa rica" && country.ToLower() != "coted'ivoire"
                     && country.ToLower() != "croatia" && country.ToLower() != "cuba" && country.ToLower() != "cyprus" && country.ToLower() != "czech republic"
                     && country.ToLower() != "denmark" && country.ToLower() != "djibouti" && country.ToLower() != "dominica" && country.ToLower() != "dominican republic"
                     && country.ToLower() != "ecuador" && country.ToLower() != "egypt" && country.ToLower() != "elsalvador" && country.ToLower() != "equatorial guinea"
                     && country.ToLower() != "eritrea" && country.ToLower() != "estonia" && country.ToLower() != "ethiopia" && country.ToLower() != "faroe islands"
                     && country.ToLower() != "fiji" && country.ToLower() != "finland" && country.ToLower() != "france" && country.ToLower() != "france,metropolitan"
                     && country.ToLower() != "gabon" && country.ToLower() != "gambia" && country.ToLower() != "georgia" && country.ToLower() != "germany"
                     && country.ToLower() != "ghana" && country.ToLower() != "great britain" && country.ToLower() != "greece" && country.ToLower() != "greenland"
                     && country.ToLower() != "grenada" && country.ToLower() != "guadeloupe" && country.ToLower() != "guam" && country.ToLower() != "guatemala"
                     && country.ToLower() != "guinea-bissau" && country.ToLower() != "guinea" && country.ToLower() != "guyana" && country.ToLower() != "haiti"
                     && country.ToLower() != "honduras" && country.ToLower() != "hungary" && country.ToLower() != "iceland" && country.ToLower() != "indonesia"
                     && country.ToLower() != "ireland" && country.ToLower() != "isle of man" && country.ToLower() != "israel" && country.ToLower() != "italy"
                     && country.ToLower() != "ivory coast" && country.ToLower() != "jamaica" && country.ToLower() != "japan" && country.ToLower() != "jersey" && country.ToLower() != "jordan"
                     && country.ToLower() != "kampuchea" && country.ToLower() != "kazakhstan" && country.ToLower() != "kenya" && country.ToLower() != "kiribati"
                     && country.ToLower() != "north korea(people's republic of korea)" && country.ToLower() != "south korea(republic of korea)" && country.ToLower() != "kyrgyzstan"
                     && country.ToLower() != "laopeople's republic" && country.ToLower() != "lativia" && country.ToLower() != "lebanon" && country.ToLower() != "lesotho"
                     && country.ToLower() != "lithuania" && country.ToLower() != "luxembourg" && country.ToLower() != "macedonia" && country.ToLower() != "madagascar"
                     && country.ToLower() != "malawi" && country.ToLower() != "malaysia" && country.ToLower() != "mali" && country.ToLower() != "malta"
                     && country.ToLower() != "marshallislands" && country.ToLower() != "martinique" && country.ToLower() != "mauritania" && country.ToLower() != "mauritius"
                     && country.ToLower() != "micronesia" && country.ToLower() != "mexico" && country.ToLower() != "moldova" && country.ToLower() != "monaco"
                     && country.ToLower() != "mongolia" && country.ToLower() != "montenegro" && country.ToLower() != "montserrat" && country.ToLower() != "morocco"
                     && country.ToLower() != "mozambique" && country.ToLower() != "myanmar" && country.ToLower() != "namibia" && country.ToLower() != "nepal"
                     && country.ToLower() != "netherlands antilles" && country.ToLower() != "netherlands" && country.ToLower() != "nicaragua" && country.ToLower() != "niger"
                     && country.ToLower() != "nigeria" && country.ToLower() != "norway" && country.ToLower() != "pakistan" && country.ToLower() != "panama"
                     && country.ToLower() != "papua new guinea" && country.ToLower() != "paraguay" && country.ToLower() != "peru" && country.ToLower() != "philippines"
                     && country.ToLower() != "poland" && country.ToLower() != "portugal" && country.ToLower() != "puertorico" && country.ToLower() != "reunion"
                     && country.ToLower() != "romania" && country.ToLower() != "russianfederation" && country.ToLower() != "rwanda" && country.ToLower() != "samoa" && country.ToLower() != "sao tome and principe"
                     && country.ToLower() != "senegal" && country.ToLower() != "serbia" && country.ToLower() != "seychelles" && country.ToLower() != "sierraleone"
                     && country.ToLower() != "slovakia" && country.ToLower() != "slovenia" && country.ToLower() != "solomonislands" && country.ToLower() != "somalia"
                     && country.ToLower() != "south africa" && country.ToLower() != "spain" && country.ToLower() != "srilanka" && country.ToLower() != "saintlucia"
                     && country.ToLower() != "sudan" && country.ToLower() != "suriname" && country.ToLower() != "swaziland" && country.ToLower() != "sweden"
                     && country.ToLower() != "switzerland" && country.ToLower() != "tahiti" && country.ToLower() != "taiwan" && country.ToLower() != "tajikistan"
                     && country.ToLower() != "tanzania" && country.ToLower() != "thailand" && country.ToLower() != "togo" && country.ToLower() != "tonga"
                     && country.ToLower() != "trinidad and tobago" && country.ToLower() != "tunisia" && country.ToLower() != "turkey" && country.ToLower() != "turkmenistan"
                     && country.ToLower() != "tuvalu" && country.ToLower() != "uganda" && country.ToLower() != "ukraine" && country.ToLower() != "upper volta"
                     && country.ToLower() != "uruguay" && country.ToLower() != "uzbekistan" && country.ToLower() != "vanuatu" && country.ToLower() != "venezuela"
                     && country.ToLower() != "vietnam" && country.ToLower() != "wake island" && country.ToLower() != "wallis and futunaislands" && country.ToLower() != "western sahara"
                     && country.ToLower() != "western samoa" && country.ToLower() != "yemen" && country.ToLower() != "zaire" && country.ToLower() != "zambia"
                     && country.ToLower() != "zimbabwe")
            {
                // A country outside the list gets an empty label, which also prevents the
                // PurchaseTax swap below.
                name = "";
            }

            if (type == BusinessType.Purchase || type == BusinessType.PurchaseOrder)
            {
                // gstName must hold exactly the SalesTax resource text, as GetGST sets it, for the
                // swap to happen; a label of another kind passes through unchanged.
                if (gstName == WebHelperResources.SalesTax && name != "")
                {
                    return name = WebHelperResources.PurchaseTax;
                }
            }
            return name;
        }

        /// <summary>
        /// Applies the same rules as GetGSTName with its own copy of the country list, so a change
        /// to either list must be made in both.
        /// </summary>
        public string GetGSTNameList(long IDAB, string type, string gstName)
        {
            string name = gstName;
            string country = accountBookService.GetAccountBookByIDAB(IDAB).Country;
            if (type == BusinessType.Expenses)
            {
                return name = WebHelperResources.TaxCharged;
            }
            if (country.ToLower() != CountryName.Australia.ToLower() && country.ToLower() != CountryName.Canada.ToLower() && country.ToLower() != CountryName.English.ToLower()
                     && country.ToLower() != CountryName.India.ToLower() && country.ToLower() != CountryName.NewZealand.ToLower() && country.ToLower() != CountryName.USA.ToLower()
                     && country.ToLower() != "afghanistan" && country.ToLower() != "albania" && country.ToLower() != "algeria" && country.ToLower() != "angola"
                     && country.ToLower() != "antigua and barbuda" && country.ToLower() != "argentina" && country.ToLower() != "armenia" && country.ToLower() != "aruba"
                     && country.ToLower() != "austria" && country.ToLower() != "azerbaijan" && country.ToLower() != "bangladesh" && country.ToLower() != "barbados"
                     && country.ToLower() != "belarus" && country.ToLower() != "belgium" && country.ToLower() != "belize" && country.ToLower() != "benin"
                     && country.ToLower() != "bhutan" && country.ToLower() != "bolivia" && country.ToLower() != "bosnia and herzegowina" && country.ToLower() != "botswana"
                     && country.ToLower() != "brazil" && country.ToLower() != "bulgaria" && country.ToLower() != "burkina faso" && country.ToLower() != "burma"
                     && country.ToLower() != "burundi" && country.ToLower() != "cambodia" && country.ToLower() != "cameroon" && country.ToLower() != "canton and enderbury islands"
                     && country.ToLower() != "cape verde" && country.ToLower() != "central african republic" && country.ToLower() != "chad"
                     && country.ToLower() != "chile" && country.ToLower() != "colombia" && country.ToLower() != "comoros" && country.ToLower() != "congo"
                     && country.ToLower() != "congo, democratic republic" && country.ToLower() != "cook islands" && country.ToLower() != "costa rica" && country.ToLower() != "coted'ivoire"
                     && country.ToLower() != "croatia" && country.ToLower() != "cuba" && country.ToLower() != "cyprus" && country.ToLower() != "czech republic"
                     && country.ToLower() != "denmark" && country.ToLower() != "djibouti" && country.ToLower() != "dominica" && country.ToLower() != "dominican republic"
                     && country.ToLower() != "ecuador" && country.ToLower() != "egypt" && country.ToLower() != "elsalvador" && country.ToLower() != "equatorial guinea"
                     && country.ToLower() != "eritrea" && country.ToLower() != "estonia" && country.ToLower() != "ethiopia" && country.ToLower() != "faroe islands"
                     && country.ToLower() != "fiji" && country.ToLower() != "finland" && country.ToLower() != "france" && country.ToLower() != "france,metropolitan"
                     && country.ToLower() != "gabon" && country.ToLower() != "gambia" && country.ToLower() != "georgia" && country.ToLower() != "germany"
                     && country.ToLower() != "ghana" && country.ToLower() != "great britain" && country.ToLower() != "greece" && country.ToLower() != "greenland"
                     && country.ToLower() != "grenada" && country.ToLower() != "guadeloupe" && country.ToLower() != "guam" && country.ToLower() != "guatemala"
                     && country.ToLower() != "guinea-bissau" && country.ToLower() != "guinea" && country.ToLower() != "guyana" && country.ToLower() != "haiti"
                     && country.ToLower() != "honduras" && country.ToLower() != "hungary" && country.ToLower() != "iceland" && country.ToLower() != "indonesia"
                     && country.ToLower() != "ireland" && country.ToLower() != "isle of man" && country.ToLower() != "israel" && country.ToLower() != "italy"
                     && country.ToLower() != "ivory coast" && country.ToLower() != "jamaica" && country.ToLower() != "japan" && country.ToLower() != "jersey" && country.ToLower() != "jordan"
                     && country.ToLower() != "kampuchea" && country.ToLower() != "kazakhstan" && country.ToLower() != "kenya" && country.ToLower() != "kiribati"
                     && country.ToLower() != "north korea(people's republic of korea)" && country.ToLower() != "south korea(republic of korea)" && country.ToLower() != "kyrgyzstan"
                     && country.ToLower() != "laopeople's republic" && country.ToLower() != "lativia" && country.ToLower() != "lebanon" && country.ToLower() != "lesotho"
                     && country.ToLower() != "lithuania" && country.ToLower() != "luxembourg" && country.ToLower() != "macedonia" && country.ToLower() != "madagascar"
                     && country.ToLower() != "malawi" && country.ToLower() != "malaysia" && country.ToLower() != "mali" && country.ToLower() != "malta"
                     && country.ToLower() != "marshallislands" && country.ToLower() != "martinique" && country.ToLower() != "mauritania" && country.ToLower() != "mauritius"
                     && country.ToLower() != "micronesia" && country.ToLower() != "mexico" && country.ToLower() != "moldova" && country.ToLower() != "monaco"
                     && country.ToLower() != "mongolia" && country.ToLower() != "montenegro" && country.ToLower() != "montserrat" && country.ToLower() != "morocco"
                     && country.ToLower() != "mozambique" && country.ToLower() != "myanmar" && country.ToLower() != "namibia" && country.ToLower() != "nepal"
                     && country.ToLower() != "netherlands antilles" && country.ToLower() != "netherlands" && country.ToLower() != "nicaragua" && country.ToLower() != "niger"
                     && country.ToLower() != "nigeria" && country.ToLower() != "norway" && country.ToLower() != "pakistan" && country.ToLower() != "panama"
                     && country.ToLower() != "papua new guinea" && country.ToLower() != "paraguay" && country.ToLower() != "peru" && country.ToLower() != "philippines"
                     && country.ToLower() != "poland" && country.ToLower() != "portugal" && country.ToLower() != "puertorico" && country.ToLower() != "reunion"
                     && country.ToLower() != "romania" && country.ToLower() != "russianfederation" && country.ToLower() != "rwanda" && country.ToLower() != "samoa" && country.ToLower() != "sao tome and principe"
                     && country.ToLower() != "senegal" && country.ToLower() != "serbia" && country.ToLower() != "seychelles" && country.ToLower() != "sierraleone"
                     && country.ToLower() != "slovakia" && country.ToLower() != "slovenia" && country.ToLower() != "solomonislands" && country.ToLower() != "somalia"
                     && country.ToLower() != "south africa" && country.ToLower() != "spain" && country.ToLower() != "srilanka" && country.ToLower() != "saintlucia"
                     && country.ToLower() != "sudan" && country.ToLower() != "suriname" && country.ToLower() != "swaziland" && country.ToLower() != "sweden"
                     && country.ToLower() != "switzerland" && country.ToLower() != "tahiti" && country.ToLower() != "taiwan" && country.ToLower() != "tajikistan"
                     && country.ToLower() != "tanzania" && country.ToLower() != "thailand" && country.ToLower() != "togo" && country.ToLower() != "tonga"
                     && country.ToLower() != "trinidad and tobago" && country.ToLower() != "tunisia" && country.ToLower() != "turkey" && country.ToLower() != "turkmenistan"
                     && country.ToLower() != "tuvalu" && country.ToLower() != "uganda" && country.ToLower() != "ukraine" && country.ToLower() != "upper volta"
                     && country.ToLower() != "uruguay" && country.ToLower() != "uzbekistan" && country.ToLower() != "vanuatu" && country.ToLower() != "venezuela"
                     && country.ToLower() != "vietnam" && country.ToLower() != "wake island" && country.ToLower() != "wallis and futunaislands" && country.ToLower() != "western sahara"
                     && country.ToLower() != "western samoa" && country.ToLower() != "yemen" && country.ToLower() != "zaire" && country.ToLower() != "zambia"
                     && country.ToLower() != "zimbabwe")
            {
                name = "";
            }
            if (type == BusinessType.Purchase || type == BusinessType.PurchaseOrder)
            {
                if (gstName == WebHelperResources.SalesTax && name != "")
                {
                    return name = WebHelperResources.PurchaseTax;
                }
            }
            return name;
        }

        /// <summary>
        /// Page-level guard. It looks up the user's right on ObjectNO and Operate, then redirects
        /// to the no-access page when a trial outside web site mode has run out or the right is
        /// denied. Response.Redirect with true ends the response by throwing ThreadAbortException,
        /// so nothing after a redirect that is taken runs.
        /// </summary>
        public void CheckAccess(string ObjectNO, string Operate)
        {
            // Both IDs come straight from session. A missing key throws at ToString, so the
            // session must already hold a login, which GetSessionIDAB can rebuild from cookies.
            long IDAB = 0; long.TryParse(HttpContext.Current.Session[SessionName.IDAB].ToString(), out IDAB);
            long IDUser = 0; long.TryParse(HttpContext.Current.Session[SessionName.IDUser].ToString(), out IDUser);
            // The right is looked up before the trial check, even when that check goes on to
            // redirect.
            AccessRight AccessRight = this.accessRightService.GetAccessRight(IDAB, IDUser, ObjectNO, Operate);

            string isTrialStr = inforService.GetInfor("IsTrial");

            // Same 90-day countdown as GetRemainDay but without its clamp, so only the
            // at-or-below-zero test matters; an unparseable StartDate leaves 90 and never expires.
            int remainDay = 90;
            DateTime start;
            if (DateTime.TryParse(inforService.GetInfor("StartDate"), out start))
            {
                remainDay = remainDay - DateTime.Now.Subtract(start).Days;
            }
            // Trial expiry applies only outside web site mode and only when IsTrial is exactly
            // "true".
            if (!IsWebSite() && isTrialStr == "true" && remainDay <= 0)
            {
                HttpContext.Current.Response.Redirect(RequestHelper.GetPath() + "Main/NoAccessRight.aspx", true);
            }
            if (AccessRight.IsAccessRight == 0)
            {
                HttpContext.Current.Response.Redirect(RequestHelper.GetPath() + "Main/NoAccessRight.aspx", true);
            }
        }

        /// <summary>
        /// Ajax version of CheckAccess: instead of redirecting, it writes a JSON object holding a
        /// type, a message and the no-access URL for the client script to act on.
        /// </summary>
        public void CheckAccessAjax(string ObjectNO, string Operate)
        {
            long IDAB = 0; long.TryParse(HttpContext.Current.Session[SessionName.IDAB].ToString(), out IDAB);
            long IDUser = 0; long.TryParse(HttpContext.Current.Session[SessionName.IDUser].ToString(), out IDUser);
            AccessRight AccessRight = this.accessRightService.GetAccessRight(IDAB, IDUser, ObjectNO, Operate);

            string isTrialStr = inforService.GetInfor("IsTrial");
            int remainDay = 90;
            DateTime start;
            if (DateTime.TryParse(inforService.GetInfor("StartDate"), out start))
            {
                remainDay = remainDay - DateTime.Now.Subtract(start).Days;
            }
            if (!IsWebSite() && isTrialStr == "true" && remainDay <= 0)
            {
                // Trial expiry replies with JsonCallBackType.Error and returns without ending the
                // response, so control goes back to the caller.
                HttpContext.Current.Response.Write(Json.Get(new
                {
                    type = JsonCallBackType.Error,
                    returnVal = new { msg = "Your account do not have access right! ", url = RequestHelper.GetPath() + "AccessRight/NoAccessRight" }
                }));
                return;
            }
            if (AccessRight.IsAccessRight == 0)
            {
                // A denied right replies with the type "TimeOut" and then ends the response, so
                // the caller's code after this call does not run.
                HttpContext.Current.Response.Write(Json.Get(new
                {
                    type = "TimeOut",
                    returnVal = new { msg = "Your account do not have access right! ", url = RequestHelper.GetPath() + "AccessRight/NoAccessRight" }
                }));
                HttpContext.Current.Response.End();
            }
        }

        /// <summary>
        /// Report guard for web site mode only. When the subscription service reports no right to
        /// this report type for today's date, the browser is sent to the subscription page with the
        /// type in the query string. Outside web site mode nothing is checked.
        /// </summary>
        public void CheckAccessReport(string type)
        {
            long IDAB = 0; long.TryParse(HttpContext.Current.Session[SessionName.IDAB].ToString(), out IDAB);

            if (IsWebSite() && !this.subscribeService.HasReportRight(IDAB, type, DateTime.Now.Date))
            {
                // This path is written from the site root, while the other redirects in this class
                // prefix RequestHelper.GetPath().
                HttpContext.Current.Response.Redirect("/Main/SubscribeReport.aspx?type=" + type, true);
            }
        }

        /// <summary>
        /// Chooses the start page: Main/Index.aspx in web site mode and Soft/Index.aspx otherwise.
        /// A Cpafirm of "p" switches to Soft/PersonalIndex.aspx in both modes, and "s" switches to
        /// the _SE variant of the current mode's page.
        /// </summary>
        public string GetIndexUrl()
        {
            string url = "";
            if (IsWebSite())
            {
                url = RequestHelper.GetPath() + "Main/Index.aspx";
            }
            else
            {
                url = RequestHelper.GetPath() + "Soft/Index.aspx";
            }
            // GetSessionIDAB can restore a login from cookies here; when no book is found, the
            // mode default chosen above stays.
            AccountBook accountbook = accountBookService.GetAccountBookByIDAB(GetSessionIDAB());
            if (accountbook != null && accountbook.Cpafirm == "p")
            {
                url = RequestHelper.GetPath() + "Soft/PersonalIndex.aspx";
            }
            else if (accountbook != null && accountbook.Cpafirm == "s")
            {
                if (IsWebSite())
                {
                    url = RequestHelper.GetPath() + "Main/Index_SE.aspx";
                }
                else
                {
                    url = RequestHelper.GetPath() + "Soft/Index_SE.aspx";
                }
            }
            return url;
        }

        /// <summary>
        /// Returns the account book's Cpafirm code when it is "p" or "s", and "e" for any other
        /// value or when no book is found for the session.
        /// </summary>
        public string GetRegistType()
        {
            string registType = "e";
            AccountBook accountbook = accountBookService.GetAccountBookByIDAB(GetSessionIDAB());
            if (accountbook != null && accountbook.Cpafirm == "p")
            {
                registType = "p";
            }
            else if (accountbook != null && accountbook.Cpafirm == "s")
            {
                registType = "s";
            }
            return registType;
        }

        /// <summary>
        /// Earliest allowed date: a fixed default in web site mode and for non-trial installs, and
        /// for a trial install three years before the stored StartDate. The time of day is always
        /// dropped.
        /// </summary>
        public DateTime GetStartDate()
        {
            DateTime start = new DateTime(2000, 1, 1);

            if (IsWebSite())
            {
                return start.Date;
            }

            // Any IsTrial value other than "FALSE", in any letter case, counts as a trial here, a
            // wider test than the exact "true" used by IsShowPurchaseSoft and CheckAccess.
            if (inforService.GetInfor("IsTrial").ToString().ToUpper() != "FALSE")
            {
                DateTime now = DateTime.Now;
                // When StartDate does not parse, TryParse sets now to DateTime.MinValue, but start
                // keeps the fixed default, so the default is returned.
                if (DateTime.TryParse(inforService.GetInfor("StartDate"), out now))
                {
                    // AddYears keeps the day where it can; a start on the 29th of February lands
                    // on the 28th.
                    start = now.AddYears(-3);
                }
            }
            return start.Date;
        }

        /// <summary>
        /// Latest allowed date, mirroring GetStartDate: a fixed default for web site mode and
        /// non-trial installs, otherwise six months after the stored StartDate, with the time of
        /// day dropped.
        /// </summary>
        public DateTime GetEndDate()
        {
            DateTime end = new DateTime(2020, 12, 31);

            if (IsWebSite())
            {
                return end.Date;
            }

            if (inforService.GetInfor("IsTrial").ToString().ToUpper() != "FALSE")
            {
                DateTime now = DateTime.Now;
                if (DateTime.TryParse(inforService.GetInfor("StartDate"), out now))
                {
                    // AddMonths clamps the day to the target month's length, so a start on the
                    // 31st of a month maps to the last day of a shorter target month.
                    end = now.AddMonths(6);
                }
            }
            return end.Date;
        }

        /// <summary>
        /// Picks the language code by precedence: an existing WA_Language cookie wins; then,
        /// outside web site mode, the stored Language setting; then the browser's first language if
        /// it is en-gb, zh-hk or zh-cn; otherwise en-gb.
        /// </summary>
        public string GetLanguage()
        {
            string WA_Language = "";
            try
            {
                // UserLanguages can be null or empty when the browser sends no Accept-Language
                // header; the resulting exception is caught below and en-gb is used.
                WA_Language = HttpContext.Current.Request.UserLanguages[0];
                // The match is exact and case-sensitive, so "en-GB" or "en-US" from the browser
                // becomes en-gb.
                if (WA_Language != "en-gb" && WA_Language != "zh-hk" && WA_Language != "zh-cn")
                {
                    WA_Language = "en-gb";
                }
            }
            catch
            {
                WA_Language = "en-gb";
            }
            if (!IsWebSite())
            {
                // Outside web site mode the stored setting replaces the browser choice without the
                // three-language check; a null value makes the CultureInfo constructors in
                // GetSessionIDAB and GetCountryName throw.
                WA_Language = inforService.GetInfor("Language");
            }
            HttpCookie cookie = HttpContext.Current.Request.Cookies.Get("WA_Language");
            if (cookie != null)
            {
                // A cookie value is returned as it is, without the three-language check, so the
                // cookie can select any culture name.
                WA_Language = cookie.Value;
            }
            else
            {
                // Without a cookie, one is built with the chosen value and a 100-day expiry and
                // added to the request's cookie collection, so later reads in the same request,
                // such as GetDateByString, find it.
                cookie = new HttpCookie("WA_Language");
                cookie.Value = WA_Language;
                cookie.Expires = DateTime.Now.Date.AddDays(100);
                HttpContext.Current.Request.Cookies.Add(cookie);
            }
            return WA_Language;
        }

        /// <summary>
        /// Maps a stored country name to its localized display text, setting the thread culture
        /// first so the resource values are read in the chosen language. Matching is exact and
        /// case-sensitive, unlike the lowercase comparisons in GetGST, and any name not listed,
        /// including null, gives the OtherCountries text.
        /// </summary>
        public string GetCountryName(string country)
        {
            string WA_Language = GetLanguage();
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(WA_Language);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(WA_Language);

            string countryShow = "";

            // Keys are the stored spellings, including forms without spaces such as "ElSalvador"
            // and "SriLanka", so a stored name must match character for character.
            if (country == "Afghanistan") countryShow = WebHelperResources.CountryAfghanistan;
            else if (country == "Albania") countryShow = WebHelperResources.CountryAlbania;
            else if (country == "Algeria") countryShow = WebHelperResources.CountryAlgeria;
            else if (country == "AmericanSamoa") countryShow = WebHelperResources.CountryAmericanSamoa;
            else if (country == "Andorra") countryShow = WebHelperResources.CountryAndorra;
            else if (country == "Angola") countryShow = WebHelperResources.CountryAngola;
            else if (country == "Anguilla") countryShow = WebHelperResources.CountryAnguilla;
            else if (country == "Antarctica") countryShow = WebHelperResources.CountryAntarctica;
            else if (country == "Antigua And Barbuda") countryShow = WebHelperResources.CountryAntiguaAndBarbuda;
            else if (country == "Argentina") countryShow = WebHelperResources.CountryArgentina;
            else if (country == "Armenia") countryShow = WebHelperResources.CountryArmenia;
            else if (country == "Aruba") countryShow = WebHelperResources.CountryAruba;
            else if (country == "Australia") countryShow = WebHelperResources.CountryAustralia;
            else if (country == "Austria") countryShow = WebHelperResources.CountryAustria;
            else if (country == "Azerbaijan") countryShow = WebHelperResources.Azerbaijan;
            else if (country == "Bahamas") countryShow = WebHelperResources.Bahamas;
            else if (country == "Bahrain") countryShow = WebHelperResources.Bahrain;
            else if (country == "Bangladesh") countryShow = WebHelperResources.Bangladesh;
            else if (country == "Barbados") countryShow = WebHelperResources.Barbados;
            else if (country == "Belarus") countryShow = WebHelperResources.Belarus;
            else if (country == "Belgium") countryShow = WebHelperResources.Belgium;
            else if (country == "Belize") countryShow = WebHelperResources.Belize;
            else if (country == "Benin") countryShow = WebHelperResources.Benin;
            else if (country == "Bermuda") countryShow = WebHelperResources.Bermuda;
            else if (country == "Bhutan") countryShow = WebHelperResources.Bhutan;
            else if (country == "Bolivia") countryShow = WebHelperResources.Bolivia;
            else if (country == "Bosnia And Herzegowina") countryShow = WebHelperResources.BosniaAndHerzegowina;
            else if (country == "Botswana") countryShow = WebHelperResources.Botswana;
            else if (country == "Bouvet Island") countryShow = WebHelperResources.BouvetIsland;
            else if (country == "Brazil") countryShow = WebHelperResources.Brazil;
            else if (country == "British Indian Ocean Territory") countryShow = WebHelperResources.BritishIndianOceanTerritory;
            else if (country == "Brunei Darussalan") countryShow = WebHelperResources.BruneiDarussalan;
            else if (country == "Bulgaria") countryShow = WebHelperResources.Bulgaria;
            else if (country == "Burkina Faso") countryShow = WebHelperResources.BurkinaFaso;
            else if (country == "Burma") countryShow = WebHelperResources.Burma;
            else if (country == "Burundi") countryShow = WebHelperResources.Burundi;
            else if (country == "Cambodia") countryShow = WebHelperResources.Cambodia;
            else if (country == "Cameroon") countryShow = WebHelperResources.Cameroon;
            else if (country == "Canada") countryShow = WebHelperResources.Canada;
            else if (country == "Canton and Enderbury Islands") countryShow = WebHelperResources.CantonandEnderburyIslands;
            else if (country == "Cape Verde") countryShow = WebHelperResources.CapeVerde;
            else if (country == "Cayman Islands") countryShow = WebHelperResources.CaymanIslands;
            else if (country == "Central African Republic") countryShow = WebHelperResources.CentralAfricanRepublic;
            else if (country == "Chad") countryShow = WebHelperResources.Chad;
            else if (country == "Chile") countryShow = WebHelperResources.Chile;
            else if (country == "Christmas Island") countryShow = WebHelperResources.ChristmasIsland;
            else if (country == "Cocos(Keeling)Islands") countryShow = WebHelperResources.CocosKeelingIslands;
            else if (country == "Colombia") countryShow = WebHelperResources.Colombia;
            else if (country == "Comoros") countryShow = WebHelperResources.Comoros;
            else if (country == "Congo") countryShow = WebHelperResources.Congo;
            else if (country == "Congo, Democratic Republic") countryShow = WebHelperResources.CongoDemocraticRepublic;
            else if (country == "Cook Islands") countryShow = WebHelperResources.CookIslands;
            else if (country == "Costa Rica") countryShow = WebHelperResources.CostaRica;
            else if (country == "CoteD'Ivoire") countryShow = WebHelperResources.CoteDIvoire;
            else if (country == "Croatia") countryShow = WebHelperResources.Croatia;
            else if (country == "Cuba") countryShow = WebHelperResources.Cuba;
            else if (country == "Cyprus") countryShow = WebHelperResources.Cyprus;
            else if (country == "Czech Republic") countryShow = WebHelperResources.CzechRepublic;
            else if (country == "Denmark") countryShow = WebHelperResources.Denmark;
            else if (country == "Djibouti") countryShow = WebHelperResources.Djibouti;
            else if (country == "Dominica") countryShow = WebHelperResources.Dominica;
            else if (country == "Dominican Republic") countryShow = WebHelperResources.DominicanRepublic;
            else if (country == "Dronning Maud Land") countryShow = WebHelperResources.DronningMaudLand;
            else if (country == "East Timor") countryShow = WebHelperResources.EastTimor;
            else if (country == "Ecuador") countryShow = WebHelperResources.Ecuador;
            else if (country == "Egypt") countryShow = WebHelperResources.Egypt;
            else if (country == "ElSalvador") countryShow = WebHelperResources.ElSalvador;
            else if (country == "Equatorial Guinea") countryShow = WebHelperResources.EquatorialGuinea;
            else if (country == "Eritrea") countryShow = WebHelperResources.Eritrea;
            else if (country == "Estonia") countryShow = WebHelperResources.Estonia;
            else if (country == "Ethiopia") countryShow = WebHelperResources.Ethiopia;
            else if (country == "Faroe Islands") countryShow = WebHelperResources.FaroeIslands;
            else if (country == "Falkland Islands") countryShow = WebHelperResources.FalklandIslands;
            else if (country == "Fiji") countryShow = WebHelperResources.Fiji;
            else if (country == "Finland") countryShow = WebHelperResources.Finland;
            else if (country == "France") countryShow = WebHelperResources.France;
            else if (country == "France,Metropolitan") countryShow = WebHelperResources.FranceMetropolitan;
            else if (country == "French Guiana") countryShow = WebHelperResources.FrenchGuiana;
            else if (country == "French Polynesia") countryShow = WebHelperResources.FrenchPolynesia;
            else if (country == "French Southern Territories") countryShow = WebHelperResources.FrenchSouthernTerritories;
            else if (country == "Gabon") countryShow = WebHelperResources.Gabon;
            else if (country == "Gambia") countryShow = WebHelperResources.Gambia;
            else if (country == "Georgia") countryShow = WebHelperResources.Georgia;
            else if (country == "Germany") countryShow = WebHelperResources.Germany;
            else if (country == "Ghana") countryShow = WebHelperResources.Ghana;
            else if (country == "Gibraltar") countryShow = WebHelperResources.Gibraltar;
            else if (country == "Great Britain") countryShow = WebHelperResources.GreatBritain;
            else if (country == "Greece") countryShow = WebHelperResources.Greece;
            else if (country == "Greenland") countryShow = WebHelperResources.Greenland;
            else if (country == "Grenada") countryShow = WebHelperResources.Grenada;
            else if (country == "Guadeloupe") countryShow = WebHelperResources.Guadeloupe;
            else if (country == "Guam") countryShow = WebHelperResources.Guam;
            else if (country == "Guatemala") countryShow = WebHelperResources.Guatemala;
            else if (country == "Guernsey") countryShow = WebHelperResources.Guernsey;
            else if (country == "Guinea-Bissau") countryShow = WebHelperResources.GuineaBissau;
            else if (country == "Guinea") countryShow = WebHelperResources.Guinea;
            else if (country == "Guyana") countryShow = WebHelperResources.Guyana;
            else if (country == "Haiti") countryShow = WebHelperResources.Haiti;
            else if (country == "Heard And McDonald Islands") countryShow = WebHelperResources.HeardAndMcDonaldIslands;
            else if (country == "Honduras") countryShow = WebHelperResources.Honduras;
            else if (country == "Hungary") countryShow = WebHelperResources.Hungary;
            else if (country == "Iceland") countryShow = WebHelperResources.Iceland;
            else if (country == "India") countryShow = WebHelperResources.India;
            else if (country == "Iran") countryShow = WebHelperResources.Iran;
            else if (country == "Iraq") countryShow = WebHelperResources.Iraq;
            else if (country == "Ireland") countryShow = WebHelperResources.Ireland;
            else if (country == "Isle of Man") countryShow = WebHelperResources.IsleofMan;
            else if (country == "Israel") countryShow = WebHelperResources.Israel;
            else if (country == "Italy") countryShow = WebHelperResources.Italy;
            else if (country == "Ivory Coast") countryShow = WebHelperResources.IvoryCoast;
            else if (country == "Jamaica") countryShow = WebHelperResources.Jamaica;
            else if (country == "Japan") countryShow = WebHelperResources.Japan;
            else if (country == "Jersey") countryShow = WebHelperResources.Jersey;
            else if (country == "Johnston Island") countryShow = WebHelperResources.JohnstonIsland;
            else if (country == "Jordan") countryShow = WebHelperResources.Jordan;
            else if (country == "Kampuchea") countryShow = WebHelperResources.Kampuchea;
            else if (country == "Kazakhstan") countryShow = WebHelperResources.Kazakhstan;
            else if (country == "Kenya") countryShow = WebHelperResources.Kenya;
            else if (country == "Kiribati") countryShow = WebHelperResources.Kiribati;
            else if (country == "North Korea(People's Republic Of Korea)") countryShow = WebHelperResources.NorthKorea;
            else if (country == "South Korea(Republic Of Korea)") countryShow = WebHelperResources.SouthKorea;
            else if (country == "Kuwait") countryShow = WebHelperResources.Kuwait;
            else if (country == "Kyrgyzstan") countryShow = WebHelperResources.Kyrgyzstan;
            else if (country == "LaoPeople's Republic") countryShow = WebHelperResources.LaoPeopleRepublic;
            else if (country == "Lativia") countryShow = WebHelperResources.Lativia;
            else if (country == "Lebanon") countryShow = WebHelperResources.Lebanon;
            else if (country == "Lesotho") countryShow = WebHelperResources.Lesotho;
            else if (country == "Liberia") countryShow = WebHelperResources.Liberia;
            else if (country == "Libyan Arab Jamahiriya") countryShow = WebHelperResources.LibyanArabJamahiriya;
            else if (country == "Liechtenstein") countryShow = WebHelperResources.Liechtenstein;
            else if (country == "Lithuania") countryShow = WebHelperResources.Lithuania;
            else if (country == "Luxembourg") countryShow = WebHelperResources.Luxembourg;
            else if (country == "Macedonia") countryShow = WebHelperResources.Macedonia;
            else if (country == "Madagascar") countryShow = WebHelperResources.Madagascar;
            else if (country == "Malawi") countryShow = WebHelperResources.Malawi;
            else if (country == "Maldives") countryShow = WebHelperResources.Maldives;
            else if (country == "Mali") countryShow = WebHelperResources.Mali;
            else if (country == "Malta") countryShow = WebHelperResources.Malta;
            else if (country == "MarshallIslands") countryShow = WebHelperResources.MarshallIslands;
            else if (country == "Martinique") countryShow = WebHelperResources.Martinique;
            else if (country == "Mauritania") countryShow = WebHelperResources.Mauritania;
            else if (country == "Mauritius") countryShow = WebHelperResources.Mauritius;
            else if (country == "Mayotte") countryShow = WebHelperResources.Mayotte;
            else if (country == "Micronesia") countryShow = WebHelperResources.Micronesia;
            else if (country == "Midway Islands") countryShow = WebHelperResources.MidwayIslands;
            else if (country == "Mexico") countryShow = WebHelperResources.Mexico;
            else if (country == "Moldova") countryShow = WebHelperResources.Moldova;
            else if (country == "Monaco") countryShow = WebHelperResources.Monaco;
            else if (country == "Mongolia") countryShow = WebHelperResources.Mongolia;
            else if (country == "Montenegro") countryShow = WebHelperResources.Montenegro;
            else if (country == "Montserrat") countryShow = WebHelperResources.Montserrat;
            else if (country == "Morocco") countryShow = WebHelperResources.Morocco;
            else if (country == "Mozambique") countryShow = WebHelperResources.Mozambique;
            else if (country == "Myanmar") countryShow = WebHelperResources.Myanmar;
            else if (country == "Nauru") countryShow = WebHelperResources.Nauru;
            else if (country == "Namibia") countryShow = WebHelperResources.Namibia;
            else if (country == "Nepal") countryShow = WebHelperResources.Nepal;
            else if (country == "Netherlands Antilles") countryShow = WebHelperResources.NetherlandsAntilles;
            else if (country == "Netherlands") countryShow = WebHelperResources.Netherlands;
            else if (country == "New Caledonia") countryShow = WebHelperResources.NewCaledonia;
            else if (country == "New Zealand") countryShow = WebHelperResources.NewZealand;
            else if (country == "Nicaragua") countryShow = WebHelperResources.Nicaragua;
            else if (country == "Niger") countryShow = WebHelperResources.Niger;
            else if (country == "Nigeria") countryShow = WebHelperResources.Nigeria;
            else if (country == "Niue") countryShow = WebHelperResources.Niue;
            else if (country == "NorfolkIsland") countryShow = WebHelperResources.NorfolkIsland;
            else if (country == "Northern Mariana Islands") countryShow = WebHelperResources.NorthernMarianaIslands;
            else if (country == "Norway") countryShow = WebHelperResources.Norway;
            else if (country == "Oman") countryShow = WebHelperResources.Oman;
            else if (country == "Pakistan") countryShow = WebHelperResources.Pakistan;
            else if (country == "Palau") countryShow = WebHelperResources.Palau;
            else if (country == "Panama") countryShow = WebHelperResources.Panama;
            else if (country == "Papua New Guinea") countryShow = WebHelperResources.PapuaNewGuinea;
            else if (country == "Paraguay") countryShow = WebHelperResources.Paraguay;
            else if (country == "Peru") countryShow = WebHelperResources.Peru;
            else if (country == "Philippines") countryShow = WebHelperResources.Philippines;
            else if (country == "Pitcairn") countryShow = WebHelperResources.Pitcairn;
            else if (country == "Poland") countryShow = WebHelperResources.Poland;
            else if (country == "Portugal") countryShow = WebHelperResources.Portugal;
            else if (country == "PuertoRico") countryShow = WebHelperResources.PuertoRico;
            else if (country == "Qatar") countryShow = WebHelperResources.Qatar;
            else if (country == "Reunion") countryShow = WebHelperResources.Reunion;
            else if (country == "Romania") countryShow = WebHelperResources.Romania;
            else if (country == "RussianFederation") countryShow = WebHelperResources.RussianFederation;
            else if (country == "Rwanda") countryShow = WebHelperResources.Rwanda;
            else if (country == "Samoa") countryShow = WebHelperResources.Samoa;
            else if (country == "Samoa (America)") countryShow = WebHelperResources.SamoaAmerica;
            else if (country == "SanMarino") countryShow = WebHelperResources.SanMarino;
            else if (country == "Sao Tome And Principe") countryShow = WebHelperResources.SaoTomeAndPrincipe;
            else if (country == "Saudi Arabia") countryShow = WebHelperResources.SaudiArabia;
            else if (country == "Senegal") countryShow = WebHelperResources.Senegal;
            else if (country == "Serbia") countryShow = WebHelperResources.Serbia;
            else if (country == "Seychelles") countryShow = WebHelperResources.Barbados;
            else if (country == "SierraLeone") countryShow = WebHelperResources.SierraLeone;
            else if (country == "Slovakia") countryShow = WebHelperResources.Slovakia;
            else if (country == "Slovenia") countryShow = WebHelperResources.Slovenia;
            else if (country == "SolomonIslands") countryShow = WebHelperResources.SolomonIslands;
            else if (country == "Somalia") countryShow = WebHelperResources.Somalia;
            else if (country == "South Africa") countryShow = WebHelperResources.SouthAfrica;
            else if (country == "Spain") countryShow = WebHelperResources.Spain;
            else if (country == "SriLanka") countryShow = WebHelperResources.SriLanka;
            else if (country == "St Helena") countryShow = WebHelperResources.StHelena;
            else if (country == "SaintKittsAndNevis") countryShow = WebHelperResources.SaintKittsAndNevis;
            else if (country == "SaintLucia") countryShow = WebHelperResources.SaintLucia;
            else if (country == "SaintVincentAndTheGrenadines") countryShow = WebHelperResources.SaintVincentAndTheGrenadines;
            else if (country == "St Pierreand Miquelon") countryShow = WebHelperResources.StPierreandMiquelon;
            else if (country == "Sudan") countryShow = WebHelperResources.Sudan;
            else if (country == "Suriname") countryShow = WebHelperResources.Suriname;
            else if (country == "Svalbard And JanMayen Islands") countryShow = WebHelperResources.SvalbardAndJanMayenIslands;
            else if (country == "Swaziland") countryShow = WebHelperResources.Swaziland;
            else if (country == "Sweden") countryShow = WebHelperResources.Sweden;
            else if (country == "Switzerland") countryShow = WebHelperResources.Switzerland;
            else if (country == "Syrian Arab Republic") countryShow = WebHelperResources.SyrianArabRepublic;
            else if (country == "Tahiti") countryShow = WebHelperResources.Tahiti;
            else if (country == "Taiwan") countryShow = WebHelperResources.Taiwan;
            else if (country == "Tajikistan") countryShow = WebHelperResources.Tajikistan;
            else if (country == "Tanzania") countryShow = WebHelperResources.Tanzania;
            else if (country == "Thailand") countryShow = WebHelperResources.Thailand;
            else if (country == "Timor-Leste") countryShow = WebHelperResources.TimorLeste;
            else if (country == "Togo") countryShow = WebHelperResources.Togo;
            else if (country == "Tonga") countryShow = WebHelperResources.Tonga;
            else if (country == "Trinidad And Tobago") countryShow = WebHelperResources.TrinidadAndTobago;
            else if (country == "Tunisia") countryShow = WebHelperResources.Tunisia;
            else if (country == "Turkey") countryShow = WebHelperResources.Turkey;
            else if (country == "Turkmenistan") countryShow = WebHelperResources.Turkmenistan;
            else if (country == "Turks And Caicos Islands") countryShow = WebHelperResources.TurksAndCaicosIslands;
            else if (country == "Tuvalu") countryShow = WebHelperResources.Tuvalu;
            else if (country == "Uganda") countryShow = WebHelperResources.Uganda;
            else if (country == "Ukraine") countryShow = WebHelperResources.Ukraine;
            else if (country == "United Arab Emirates") countryShow = WebHelperResources.UnitedArabEmirates;
            else if (country == "United Kingdom") countryShow = WebHelperResources.UnitedKingdom;
            else if (country == "United States") countryShow = WebHelperResources.UnitedStates;
            else if (country == "Upper Volta") countryShow = WebHelperResources.UpperVolta;
            else if (country == "Uruguay") countryShow = WebHelperResources.Uruguay;
            else if (country == "Uzbekistan") countryShow = WebHelperResources.Uzbekistan;
            else if (country == "Vanuatu") countryShow = WebHelperResources.Vanuatu;
            else if (country == "Vatican City State") countryShow = WebHelperResources.VaticanCityState;
            else if (country == "Venezuela") countryShow = WebHelperResources.Venezuela;
            else if (country == "Vietnam") countryShow = WebHelperResources.Vietnam;
            else if (country == "Virgin Islands(British)") countryShow = WebHelperResources.VirginIslandsBritish;
            else if (country == "Virgin Islands(U.S.)") countryShow = WebHelperResources.VirginIslandsUS;
            else if (country == "Wake Island") countryShow = WebHelperResources.WakeIsland;
            else if (country == "Wallis And FutunaIslands") countryShow = WebHelperResources.WallisAndFutunaIslands;
            else if (country == "Western Sahara") countryShow = WebHelperResources.WesternSahara;
            else if (country == "Western Samoa") countryShow = WebHelperResources.WesternSamoa;
            else if (country == "Yemen") countryShow = WebHelperResources.Yemen;
            else if (country == "Zaire") countryShow = WebHelperResources.Zaire;
            else if (country == "Zambia") countryShow = WebHelperResources.Zambia;
            else if (country == "Zimbabwe") countryShow = WebHelperResources.Zimbabwe;
            else countryShow = WebHelperResources.OtherCountries;
            return countryShow;
        }
    }
}
