/*
 * Serves one HTTP request with a JSON grid of the purchases linked to the current session's
 * account book, within a date window read from the request values "from" and "to". First it sets
 * the thread culture from the user's language, so resource labels and short dates come out
 * localized. It then looks up the account book's FNO and loads the matching TPurchaseInfor rows,
 * newest first. For each row it picks a multiplier by currency and two base amounts by edition and
 * user count, adds the first amount to FAmount, and builds positional cells of labels, amounts and
 * running totals. A cut-off on the 15th decides which of two trailing cells gets the final total,
 * and all rows go out as one page with 1-based ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using System.Globalization;
using System.Threading;
using Zero.Core.Infrastructure;
using Unity;


namespace QuadaVan.Ajax.CPA
{
    /// <summary>
    /// IRequiresSessionState is a marker interface that makes ASP.NET load read-write session state
    /// for this handler, so session data is available while ProcessRequest runs.
    /// </summary>
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [WebService(Namespace = "http://tempuri.org/")]
    public class GetPurchaseInfor : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Does all the work in one pass: culture, account lookup, purchase query, per-row pricing,
        /// then serialization. The JSON is written once, at the end, after every row has been
        /// built.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            // Resolves the concrete CommonInformation from the Unity container and uses it through
            // ICommonInformation for both the language and the session's account-book ID.
            ICommonInformation _commonInfor = Helper.getContainer().Resolve<CommonInformation>();
            // The single Entities context serves both the account-book lookup and the purchase
            // query below.
            Entities _entities = new Entities();
            // Both cultures must be set before any label or date is produced. CurrentUICulture
            // selects the Resources.WebText strings and CurrentCulture drives ToShortDateString in
            // FormatDate. new CultureInfo throws CultureNotFoundException if lang is not a
            // recognized culture name.
            string lang = _commonInfor.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
            // Without this line the resource labels would stay in the thread's previous UI culture
            // even though dates follow lang.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
            // The JSON body written at the end is sent under this content type.
            context.Response.ContentType = "text/plain";

            // Account-book ID for the current session, matched against FIDAB in the lookup that
            // finds FNO.
            long CPAID = _commonInfor.GetSessionIDABCPA();

            // Defaults to three months back plus one day, so the default window ends today and
            // starts the day after the same date three months earlier. On the 20th, for example,
            // from is the 21st three months before. AddMonths clamps to the last day of a shorter
            // month, so on the 31st with a 30-day target month the start is the 30th, and
            // AddDays(1) moves it to the 1st of the next month.
            DateTime from = RequestHelper.GetDateTime("from", DateTime.Now.Date.AddMonths(-3).AddDays(1));
            // Defaults to midnight of today. The filter uses FDate <= to, so a purchase with a
            // time of day after midnight on that date falls outside the range.
            DateTime to = RequestHelper.GetDateTime("to", DateTime.Now.Date);
            // FNO of the account book is the key purchases are matched on. FirstOrDefault returns
            // null when no TAccountBookCPA row has this FIDAB, and reading FNO then throws
            // NullReferenceException, so the request fails before anything is written.
            string no = _entities.TAccountBookCPA.FirstOrDefault(c => c.FIDAB == CPAID).FNO;

            // Keeps purchases for this FNO with FIsCPA equal to 0, a non-empty FSerialNumber and
            // FDate in [from, to] inclusive, newest first. ToList runs the query once, so the loop
            // below works on loaded entities whose FAmount it changes in memory.
            List<TPurchaseInfor> purchaseInforList = _entities.TPurchaseInfor.Where(c => c.FCPANo == no && c.FIsCPA == 0 && c.FDate >= from && c.FDate <= to && c.FSerialNumber != "").OrderByDescending(c => c.FDate).ToList();

            // Holds one JsonRow per purchase, in the same newest-first order as the query.
            List<JsonRow> rows = new System.Collections.Generic.List<JsonRow>();
            // Replaced at the top of every iteration. Each JsonRow keeps a reference to its list
            // as cell, so reusing one list would make every row show the last purchase's values.
            System.Collections.ArrayList colvalues = new System.Collections.ArrayList();
            // Zero-based counter. Row ids are i + 1, so the first row's id is "1".
            int i = 0;
            // Cut-off on the 15th. On the 20th of a month it is the 15th of that month; before the
            // 15th it moves back a month, so on the 10th it is the 15th of the previous month. On
            // the 15th itself it stays in the current month. The value has no time part, so a
            // purchase at any time after midnight on the 15th counts as after the cut-off.
            DateTime adjust = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 15);
            if (DateTime.Now.Day < 15)
            {
                adjust = adjust.AddMonths(-1);
            }
            // Each purchase is priced and turned into cells independently; the only values shared
            // across iterations are adjust and the counter i.
            foreach (var purchaseInfor in purchaseInforList)
            {
                // Defaults used when no pricing branch matches: both discounts stay 0, the
                // multiplier stays 1 and the currency label stays empty. FAmount then passes
                // through unchanged and the currency cell is blank.
                decimal discount = 0;
                decimal discountOverdue = 0;
                decimal exchange = 1;
                string curtype = "";
                colvalues = new System.Collections.ArrayList();
                // Cell order comes from the order of these Add calls: date, name, edition, user
                // count, currency label, then the amount columns and the two raw discounts.
                colvalues.Add(FormatDate(purchaseInfor.FDate));
                colvalues.Add(purchaseInfor.FName);
                // Only P and S add an edition cell. Any other FEdition adds nothing here, so for
                // such rows every later cell sits one position earlier than in P or S rows.
                if (purchaseInfor.FEdition == "P")
                    colvalues.Add(Resources.WebText.Professional);
                else if (purchaseInfor.FEdition == "S")
                    colvalues.Add(Resources.WebText.Standard);
                // NoofUser is a format string into which FUserCount is placed.
                colvalues.Add(string.Format(Resources.WebText.NoofUser, purchaseInfor.FUserCount)); //User
                // There are four pricing tiers keyed by user count and edition, each with its own
                // pair of base amounts: 5-user P uses 38 and 170.95, 1-user P 18 and 80.95, 5-user
                // S 25 and 111.95, and 1-user S 10 and 44.95. Any other count, such as 3, matches
                // no tier and keeps the defaults.
                if (purchaseInfor.FUserCount == 5 && purchaseInfor.FEdition == "P")
                {
                    // Within a tier, FCur selects the multiplier and the localized currency label.
                    // A code not in the list, or null, matches no branch and leaves the defaults,
                    // even though the tier matched.
                    if (purchaseInfor.FCur == "USD")
                    {
                        // USD uses a multiplier of 1, so the base amounts apply unscaled.
                        exchange = 1;
                        curtype = Resources.WebText.USD;
                        // FAmount is raised by the base amount on the loaded entity itself, and
                        // discount is the same amount negated, so FAmount + discount later equals
                        // the stored FAmount again. With USD and a stored 200, FAmount becomes 238
                        // and FAmount + discount is 200.
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        // The second deduction is also scaled by the multiplier. For USD the final
                        // total is the stored FAmount minus 170.95, for example 200 - 170.95 =
                        // 29.05.
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "AUD")
                    {
                        // Non-USD branches scale both base amounts by the multiplier. For AUD, 38
                        // becomes 38 * 0.9085 = 34.523 and 170.95 becomes 155.308075, kept at full
                        // decimal precision until formatting.
                        exchange = 0.9085M;
                        curtype = Resources.WebText.AUD;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CAD")
                    {
                        // For CAD the amount added to FAmount is 38 * 0.9545 = 36.271.
                        exchange = 0.9545M;
                        curtype = Resources.WebText.CAD;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "EUR")
                    {
                        exchange = 0.6946M;
                        curtype = Resources.WebText.EUR;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "GBP")
                    {
                        exchange = 0.6089M;
                        curtype = Resources.WebText.GBP;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "INR")
                    {
                        // 44105M / 1000M is decimal division and gives exactly 44.105. So 38 *
                        // 44.105 = 1675.99 is added, and the second deduction is 170.95 * 44.105 =
                        // 7539.74975.
                        exchange = 44105M / 1000M;
                        curtype = Resources.WebText.INR;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "JPY")
                    {
                        exchange = 76715M / 1000M;
                        curtype = Resources.WebText.JPY;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "NZD")
                    {
                        // A multiplier above 1 makes both amounts larger than the base: 38 *
                        // 1.1385 = 43.263.
                        exchange = 1.1385M;
                        curtype = Resources.WebText.NZD;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PKR")
                    {
                        // PKR is written as a plain literal, and 38 * 86.6 = 3290.8 is added to
                        // FAmount.
                        exchange = 86.6M;
                        curtype = Resources.WebText.PKR;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "TWD")
                    {
                        // 28879M / 1000M is 28.879, so 38 * 28.879 = 1097.402 is added.
                        exchange = 28879M / 1000M;
                        curtype = Resources.WebText.TWD;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "ILS")
                    {
                        exchange = 3.5775M;
                        // From ILS onward the labels come from the Pricing-prefixed resource
                        // entries rather than the bare currency-code entries used above.
                        curtype = Resources.WebText.PricingILS;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "DKK")
                    {
                        exchange = 5.2092M;
                        curtype = Resources.WebText.PricingDKK;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CZK")
                    {
                        // 17086M / 1000M is 17.086, so the second deduction is 170.95 * 17.086 =
                        // 2920.8517.
                        exchange = 17086M / 1000M;
                        curtype = Resources.WebText.PricingCZK;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "BRL")
                    {
                        exchange = 1.6046M;
                        curtype = Resources.WebText.PricingBRL;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "MYR")
                    {
                        exchange = 2.9813M;
                        curtype = Resources.WebText.PricingMYR;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "MXN")
                    {
                        exchange = 27903M / 1000M;
                        curtype = Resources.WebText.PricingMXN;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "NOK")
                    {
                        exchange = 5.4811M;
                        curtype = Resources.WebText.PricingNOK;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PHP")
                    {
                        exchange = 42641M / 1000M;
                        curtype = Resources.WebText.PricingPHP;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PLN")
                    {
                        exchange = 2.9232M;
                        curtype = Resources.WebText.PricingPLN;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "SEK")
                    {
                        exchange = 6.4409M;
                        curtype = Resources.WebText.PricingSEK;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CHF")
                    {
                        exchange = 0.7906M;
                        curtype = Resources.WebText.PricingCHF;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "THB")
                    {
                        exchange = 29836M / 1000M;
                        curtype = Resources.WebText.PricingTHB;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "TRY")
                    {
                        exchange = 1.7940M;
                        curtype = Resources.WebText.PricingTRY;
                        purchaseInfor.FAmount += 38 * exchange;
                        discount = -38 * exchange;
                        discountOverdue = -170.95M * exchange;
                    }
                }
                else if (purchaseInfor.FUserCount == 1 && purchaseInfor.FEdition == "P")
                {
                    // The 1-user P tier uses the same ordered currency list and multipliers as the
                    // 5-user P tier, with base amounts 18 and 80.95. In USD a stored 50 ends at 50
                    // - 80.95 = -30.95, because no step keeps the final total at or above zero.
                    if (purchaseInfor.FCur == "USD")
                    {
                        // Each of the four tiers repeats the multiplier for every currency, so
                        // changing one currency's multiplier means editing it in all four tiers.
                        exchange = 1;
                        curtype = Resources.WebText.USD;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "AUD")
                    {
                        exchange = 0.9085M;
                        curtype = Resources.WebText.AUD;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CAD")
                    {
                        exchange = 0.9545M;
                        curtype = Resources.WebText.CAD;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "EUR")
                    {
                        exchange = 0.6946M;
                        curtype = Resources.WebText.EUR;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "GBP")
                    {
                        exchange = 0.6089M;
                        curtype = Resources.WebText.GBP;
                        // For GBP the added amount is 18 * 0.6089 = 10.9602, and discount is
                        // -10.9602, cancelling it.
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "INR")
                    {
                        exchange = 44105M / 1000M;
                        curtype = Resources.WebText.INR;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "JPY")
                    {
                        exchange = 76715M / 1000M;
                        curtype = Resources.WebText.JPY;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "NZD")
                    {
                        exchange = 1.1385M;
                        curtype = Resources.WebText.NZD;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PKR")
                    {
                        exchange = 86.6M;
                        curtype = Resources.WebText.PKR;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "TWD")
                    {
                        exchange = 28879M / 1000M;
                        curtype = Resources.WebText.TWD;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "ILS")
                    {
                        exchange = 3.5775M;
                        curtype = Resources.WebText.PricingILS;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "DKK")
                    {
                        exchange = 5.2092M;
                        curtype = Resources.WebText.PricingDKK;
                        // For DKK the second deduction is 80.95 * 5.2092 = 421.68474.
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CZK")
                    {
                        exchange = 17086M / 1000M;
                        curtype = Resources.WebText.PricingCZK;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "BRL")
                    {
                        exchange = 1.6046M;
                        curtype = Resources.WebText.PricingBRL;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "MYR")
                    {
                        exchange = 2.9813M;
                        curtype = Resources.WebText.PricingMYR;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "MXN")
                    {
                        exchange = 27903M / 1000M;
                        curtype = Resources.WebText.PricingMXN;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "NOK")
                    {
                        exchange = 5.4811M;
                        curtype = Resources.WebText.PricingNOK;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PHP")
                    {
                        exchange = 42641M / 1000M;
                        curtype = Resources.WebText.PricingPHP;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PLN")
                    {
                        exchange = 2.9232M;
                        curtype = Resources.WebText.PricingPLN;
                        // For PLN, 18 * 2.9232 = 52.6176 is added.
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "SEK")
                    {
                        exchange = 6.4409M;
                        curtype = Resources.WebText.PricingSEK;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CHF")
                    {
                        exchange = 0.7906M;
                        curtype = Resources.WebText.PricingCHF;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "THB")
                    {
                        exchange = 29836M / 1000M;
                        curtype = Resources.WebText.PricingTHB;
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "TRY")
                    {
                        exchange = 1.7940M;
                        curtype = Resources.WebText.PricingTRY;
                        // 1.7940M keeps its trailing zero as decimal scale, so 18 * 1.7940 is
                        // 32.2920, numerically 32.292.
                        purchaseInfor.FAmount += 18 * exchange;
                        discount = -18 * exchange;
                        discountOverdue = -80.95M * exchange;
                    }
                }
                else if (purchaseInfor.FUserCount == 5 && purchaseInfor.FEdition == "S")
                {
                    // The 5-user S tier uses base amounts 25 and 111.95 with the same multipliers.
                    // In EUR, 25 * 0.6946 = 17.365 and 111.95 * 0.6946 = 77.76047.
                    if (purchaseInfor.FCur == "USD")
                    {
                        exchange = 1;
                        curtype = Resources.WebText.USD;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "AUD")
                    {
                        exchange = 0.9085M;
                        curtype = Resources.WebText.AUD;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CAD")
                    {
                        exchange = 0.9545M;
                        curtype = Resources.WebText.CAD;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "EUR")
                    {
                        exchange = 0.6946M;
                        curtype = Resources.WebText.EUR;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "GBP")
                    {
                        exchange = 0.6089M;
                        curtype = Resources.WebText.GBP;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "INR")
                    {
                        exchange = 44105M / 1000M;
                        curtype = Resources.WebText.INR;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "JPY")
                    {
                        exchange = 76715M / 1000M;
                        curtype = Resources.WebText.JPY;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "NZD")
                    {
                        exchange = 1.1385M;
                        curtype = Resources.WebText.NZD;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PKR")
                    {
                        exchange = 86.6M;
                        curtype = Resources.WebText.PKR;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "TWD")
                    {
                        exchange = 28879M / 1000M;
                        curtype = Resources.WebText.TWD;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "ILS")
                    {
                        exchange = 3.5775M;
                        curtype = Resources.WebText.PricingILS;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "DKK")
                    {
                        exchange = 5.2092M;
                        curtype = Resources.WebText.PricingDKK;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CZK")
                    {
                        exchange = 17086M / 1000M;
                        curtype = Resources.WebText.PricingCZK;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "BRL")
                    {
                        exchange = 1.6046M;
                        curtype = Resources.WebText.PricingBRL;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "MYR")
                    {
                        exchange = 2.9813M;
                        curtype = Resources.WebText.PricingMYR;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "MXN")
                    {
                        exchange = 27903M / 1000M;
                        curtype = Resources.WebText.PricingMXN;
                        // 27903M / 1000M is 27.903, so 25 * 27.903 = 697.575 is added.
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "NOK")
                    {
                        exchange = 5.4811M;
                        curtype = Resources.WebText.PricingNOK;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PHP")
                    {
                        exchange = 42641M / 1000M;
                        curtype = Resources.WebText.PricingPHP;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PLN")
                    {
                        exchange = 2.9232M;
                        curtype = Resources.WebText.PricingPLN;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "SEK")
                    {
                        exchange = 6.4409M;
                        curtype = Resources.WebText.PricingSEK;
                        // For SEK, 25 * 6.4409 = 161.0225 is added.
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CHF")
                    {
                        exchange = 0.7906M;
                        curtype = Resources.WebText.PricingCHF;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        // For CHF the second deduction is 111.95 * 0.7906 = 88.50767.
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "THB")
                    {
                        exchange = 29836M / 1000M;
                        curtype = Resources.WebText.PricingTHB;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "TRY")
                    {
                        exchange = 1.7940M;
                        curtype = Resources.WebText.PricingTRY;
                        purchaseInfor.FAmount += 25 * exchange;
                        discount = -25 * exchange;
                        discountOverdue = -111.95M * exchange;
                    }
                }
                else if (purchaseInfor.FUserCount == 1 && purchaseInfor.FEdition == "S")
                {
                    // The 1-user S tier uses base amounts 10 and 44.95. In EUR the final total is
                    // the stored FAmount minus 44.95 * 0.6946 = 31.22227.
                    if (purchaseInfor.FCur == "USD")
                    {
                        exchange = 1;
                        curtype = Resources.WebText.USD;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "AUD")
                    {
                        exchange = 0.9085M;
                        curtype = Resources.WebText.AUD;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CAD")
                    {
                        exchange = 0.9545M;
                        curtype = Resources.WebText.CAD;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "EUR")
                    {
                        exchange = 0.6946M;
                        curtype = Resources.WebText.EUR;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "GBP")
                    {
                        exchange = 0.6089M;
                        curtype = Resources.WebText.GBP;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "INR")
                    {
                        exchange = 44105M / 1000M;
                        curtype = Resources.WebText.INR;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "JPY")
                    {
                        exchange = 76715M / 1000M;
                        curtype = Resources.WebText.JPY;
                        // For JPY, 76715M / 1000M is 76.715, so 10 * 76.715 = 767.15 is added.
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "NZD")
                    {
                        exchange = 1.1385M;
                        curtype = Resources.WebText.NZD;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PKR")
                    {
                        exchange = 86.6M;
                        curtype = Resources.WebText.PKR;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "TWD")
                    {
                        exchange = 28879M / 1000M;
                        curtype = Resources.WebText.TWD;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "ILS")
                    {
                        exchange = 3.5775M;
                        curtype = Resources.WebText.PricingILS;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "DKK")
                    {
                        exchange = 5.2092M;
                        curtype = Resources.WebText.PricingDKK;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CZK")
                    {
                        exchange = 17086M / 1000M;
                        curtype = Resources.WebText.PricingCZK;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "BRL")
                    {
                        exchange = 1.6046M;
                        curtype = Resources.WebText.PricingBRL;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "MYR")
                    {
                        exchange = 2.9813M;
                        curtype = Resources.WebText.PricingMYR;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "MXN")
                    {
                        exchange = 27903M / 1000M;
                        curtype = Resources.WebText.PricingMXN;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "NOK")
                    {
                        exchange = 5.4811M;
                        curtype = Resources.WebText.PricingNOK;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PHP")
                    {
                        exchange = 42641M / 1000M;
                        curtype = Resources.WebText.PricingPHP;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "PLN")
                    {
                        exchange = 2.9232M;
                        curtype = Resources.WebText.PricingPLN;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "SEK")
                    {
                        exchange = 6.4409M;
                        curtype = Resources.WebText.PricingSEK;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "CHF")
                    {
                        exchange = 0.7906M;
                        curtype = Resources.WebText.PricingCHF;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "THB")
                    {
                        exchange = 29836M / 1000M;
                        curtype = Resources.WebText.PricingTHB;
                        // 29836M / 1000M is 29.836, so 10 * 29.836 = 298.36 is added.
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                    else if (purchaseInfor.FCur == "TRY")
                    {
                        exchange = 1.7940M;
                        curtype = Resources.WebText.PricingTRY;
                        purchaseInfor.FAmount += 10 * exchange;
                        discount = -10 * exchange;
                        discountOverdue = -44.95M * exchange;
                    }
                }
                // The currency label is added after the pricing block so it reflects whichever
                // branch matched; it is blank when none did.
                colvalues.Add(curtype);
                // FAmount here already includes the added base amount, so this cell shows the
                // raised figure, not the stored one.
                colvalues.Add(Zero.Core.Infrastructure.Common.FormatAmount(purchaseInfor.FAmount));
                // Discount cells go through FormatAmountReport, while the amount and total cells
                // go through FormatAmount.
                colvalues.Add(Zero.Core.Infrastructure.Common.FormatAmountReport(discount));
                // The raised amount plus the negative discount brings the value back to the stored
                // FAmount whenever a branch matched.
                colvalues.Add(Zero.Core.Infrastructure.Common.FormatAmount(purchaseInfor.FAmount + discount));
                colvalues.Add(Zero.Core.Infrastructure.Common.FormatAmountReport(discountOverdue));
                // Final total after both deductions. The same figure is repeated in exactly one of
                // the next two cells.
                colvalues.Add(Zero.Core.Infrastructure.Common.FormatAmount(purchaseInfor.FAmount + discount + discountOverdue));
                // A purchase dated on or before the cut-off puts the final total in the first cell
                // of the pair and leaves the second empty; a later purchase does the opposite.
                // With the cut-off on the 15th, a purchase on the 14th fills the first cell and
                // one on the 16th fills the second.
                if (purchaseInfor.FDate <= adjust)
                {
                    colvalues.Add(Zero.Core.Infrastructure.Common.FormatAmount(purchaseInfor.FAmount + discount + discountOverdue));
                    colvalues.Add("");
                }
                else
                {
                    colvalues.Add("");
                    colvalues.Add(Zero.Core.Infrastructure.Common.FormatAmount(purchaseInfor.FAmount + discount + discountOverdue));
                }
                // The raw discount values follow the formatted cells as decimal objects rather
                // than strings, bringing a P or S row to 14 cells.
                colvalues.Add(discount);
                colvalues.Add(discountOverdue);
                // id is the 1-based position as a string, and cell is this iteration's own list.
                rows.Add(new JsonRow
                {
                    id = (i + 1).ToString(),
                    cell = colvalues
                });
                // Incremented only after the row is added, so ids run 1, 2, 3 with no gaps.
                i++;
            }
            // Json.Get serializes the whole result once. page and total are fixed at 1, so every
            // matching purchase is sent in a single page, and records equals the row count, 0 when
            // nothing matched. userdata carries a constant FAmount of 100 that does not depend on
            // the rows.
            context.Response.Write(Json.Get(new
            {
                page = 1,
                total = 1,
                records = rows.Count,
                rows = rows,
                userdata = new
                {
                    FAmount = 100
                }
            }));
        }
        /// <summary>
        /// Uses the short date pattern of CurrentCulture, which ProcessRequest set from the user's
        /// language, so the same date prints differently per language.
        /// </summary>
        private string FormatDate(DateTime date)
        {
            return date.ToShortDateString();
        }

        /// <summary>
        /// Returning false makes ASP.NET create a fresh handler instance for each request instead
        /// of reusing one.
        /// </summary>
        public bool IsReusable
        {
            get { return false; }
        }
    }
}
