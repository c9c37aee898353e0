/*
 * Builds a preview bill for the subscriptions the signed-in account is about to buy, and writes it
 * out as JSON grid rows. ProcessRequest reads the account id and registration type from
 * CommonInformation and sets the thread culture to the user's language. It then turns the request
 * values all, RS, RP, RV, RF, UP and txtUser into Subscribe objects, priced per month in the
 * chosen currency. Next it loads the account's paid subscriptions through ISubscribeService, so
 * that each new row starts the day after the matching coverage ends. A full package is shown as
 * one priced row followed by four included rows, one for each covered zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.Core.Model;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using System.Collections;
using System.Data.Entity.Validation;
using System.Threading;
using System.Globalization;
using Unity;

namespace QuadaVan.Ajax.SubscribeHandle
{
    /// <summary>
    /// GetBillNow 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetBillNow : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Registration type, read again on every request. The value "s" turns the RV item and the
        /// multi-user item into the premium-services variant, with different message text.
        /// IsReusable returns false, so ASP.NET does not share this instance between requests, and
        /// the field only ever holds the current request's value.
        /// </summary>
        string RegistType = "";
        /// <summary>
        /// Runs the whole bill in one pass. It checks the session, sets the culture and prices the
        /// requested items into list. It then looks up the existing paid records and emits one grid
        /// row per item, or five rows for a full package, serialised into the response. No add or
        /// save call is made here: the Subscribe objects built in this method only feed the output.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "application/json";
            // Both services come from the container returned by Helper.getContainer.
            // CommonInformation is resolved as the concrete class but is used only through
            // ICommonInformation.
            ICommonInformation com = Helper.getContainer().Resolve<CommonInformation>();
            Zero.Core.Services.ISubscribeService subscribeService = Helper.getContainer().Resolve<Zero.Core.Services.ISubscribeService>();
            // An IDAB of zero or less means no account is in the session. The handler then throws
            // instead of writing JSON, so the caller receives an error response rather than an
            // empty grid.
            long sessionIDAB = com.GetSessionIDAB();
            RegistType = com.GetRegistType();
            if (sessionIDAB <= 0)
            {
                throw new Exception("Time out");
            }

            // Both culture settings must be in place before any resource text is read or any
            // amount or date is formatted. The Resources texts, ToShortDateString and the "0.00"
            // round trip below all follow the current thread culture. A culture name that
            // CultureInfo does not recognise makes its constructor throw.
            string culture = com.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);

            // Collects the new items in a fixed order. That order is either the full package, or
            // else Sales, Purchases, Various/Premium and Functions, followed in both cases by
            // multi-user. Rows are emitted in this same order.
            List<Subscribe> list = new List<Subscribe>();
            
            Subscribe subscribe = null;
            // The time of day is dropped on the next line, so SubscribeDate and PayDate hold a
            // date only. They can then be compared directly with the expiry dates worked out from
            // paid records.
            DateTime now = DateTime.Now;
            // 去掉 小时 分钟 秒钟，只剩年月日
            DateTime nowDate = new DateTime(now.Year, now.Month, now.Day);
            // 已展示支付成功的邮件
            string reMessage = "";
            decimal totalamount = 0;
            decimal amount = 0;
            // Multiplier applied to every USD monthly price. It stays 1 for USD and also for any
            // currency code that the switch below does not list.
            decimal rate = 1m;

            // Each of these values is a term in months taken from the request, and 0 means the
            // item is not bought. The zone branches set a price only for 1, 6 and 12 months. The
            // multi-user branch prices 12 and 6 months, and treats any other positive value as a
            // third case.
            int all = RequestHelper.GetInt("all", 0);
            int rs = RequestHelper.GetInt("RS", 0);
            int rp = RequestHelper.GetInt("RP", 0);
            int rv = RequestHelper.GetInt("RV", 0);
            int rf = RequestHelper.GetInt("RF", 0);
            // The currency code defaults to USD and is copied onto every Subscribe as Cur. It
            // affects pricing only through rate.
            string curName = RequestHelper.GetString("curName", "USD");
            int up = RequestHelper.GetInt("UP", 0);
            // Number of extra users. The multi-user item is built only when both this value and UP
            // are positive.
            int txtUser = RequestHelper.GetInt("txtUser", 0);
            // Maps the currency code to a fixed multiplier of the USD price. The match is
            // case-sensitive, so "usd" or any unlisted code falls through with rate still 1.
            switch (curName)
            {
                case "USD":
                    rate = 1m;
                    break;
                case "AUD":
                    rate = 0.9085m;
                    break;
                case "CAD":
                    rate = 0.9545m;
                    break;
                case "EUR":
                    rate = 0.6946m;
                    break;
                case "GBP":
                    rate = 0.6089m;
                    break;
                case "INR":
                    rate = 44.105m;
                    break;
                case "JPY":
                    rate = 76.715m;
                    break;
                case "NZD":
                    rate = 1.1385m;
                    break;
                case "PKR":
                    rate = 86.6m;
                    break;
                case "TWD":
                    rate = 28.879m;
                    break;
                case "ILS":
                    rate = 3.5775m;
                    break;
                case "DKK":
                    rate = 5.2092m;
                    break;
                case "CZK":
                    rate = 17.086m;
                    break;
                case "BRL":
                    rate = 1.6046m;
                    break;
                case "MYR":
                    rate = 2.9813m;
                    break;
                case "MXN":
                    rate = 27.903m;
                    break;
                case "NOK":
                    rate = 5.4811m;
                    break;
                case "PHP":
                    rate = 42.641m;
                    break;
                case "PLN":
                    rate = 2.9232m;
                    break;
                case "SEK":
                    rate = 6.4409m;
                    break;
                case "CHF":
                    rate = 0.7906m;
                    break;
                case "THB":
                    rate = 29.836m;
                    break;
                case "TRY":
                    rate = 1.7940m;
                    break;

            }
            // A full package stands in for the individual zones. When all is positive, RS, RP, RV
            // and RF are ignored, but the multi-user item below is still added.
            if (all > 0) // Full package
            {
                subscribe = new Subscribe();
                subscribe.IDAB = sessionIDAB;
                subscribe.IsPaid = (short)EnumHelper.Status.Enable;
                subscribe.Type = SubscribeType.ReportAll;
                reMessage += string.Format(Resources.InventoryText.PayPalFullPackage, all);
                subscribe.SubscribeDate = nowDate;
                subscribe.UserAccount = 0;
                subscribe.RefNO = 0;
                subscribe.PayDate = nowDate;
                subscribe.Period = all;
                // Every item built in this method gets NO Int32.MaxValue and RefNO 0. The NO is
                // shown in the grid, and it is also compared with the RefNO of paid records when
                // the action cell is filled.
                subscribe.NO = Int32.MaxValue;
                subscribe.Cur = curName;
                // The monthly price falls as the term gets longer. It is 0.39, 0.29 or 0.19 USD
                // per month for 1, 6 or 12 months, multiplied by rate.
                if (all == 1)
                {
                    amount =39m/100* rate;
                }
                else if (all == 6)
                {
                    amount = 29m/100* rate;
                }
                else if (all == 12)
                {
                    amount = 19m/100* rate;
                }

                // Rounds to two decimals through a string. With GBP, 0.39 × 0.6089 = 0.237471,
                // which becomes "0.24" and then 0.24m. ToString and Convert.ToDecimal both use the
                // thread culture set above, so the decimal separator read back matches the one
                // that was written.
                var amountMessage = amount.ToString("0.00");
                subscribe.Amount = Convert.ToDecimal(amountMessage);
                // Adds the term total, which is the monthly amount times the months: for USD and
                // 12 months, 0.19 × 12 = 2.28.
                totalamount += subscribe.Amount * subscribe.Period;
                list.Add(subscribe);
            }
            else
            {
                // The zone items are independent of each other. Any mix of RS, RP, RV and RF can
                // arrive in one request, and each produces its own Subscribe with its own Period
                // and message text.
                if (rs > 0) // 报表Sales
                {
                    subscribe = new Subscribe();
                    subscribe.IDAB = sessionIDAB;
                    subscribe.IsPaid = (short)EnumHelper.Status.Enable;
                    subscribe.Type = SubscribeType.ReportSales;
                    subscribe.SubscribeDate = nowDate;
                    subscribe.UserAccount = 0;
                    subscribe.RefNO = 0;
                    subscribe.PayDate = nowDate;
                    subscribe.Period = rs;
                    reMessage += string.Format(Resources.InventoryText.PayPalReportsZone, subscribe.Type, subscribe.Period);
                    subscribe.NO = Int32.MaxValue;
                    subscribe.Cur = curName;
                    // All report and function zones share one tariff: 1.95, 1.45 or 0.95 USD per
                    // month for 1, 6 or 12 months, times rate. For 12 months in USD the row amount
                    // is 0.95 and its total is 11.40.
                    if (rs == 1)
                    {
                        amount = 195m / 100 * rate;
                    }
                    else if (rs == 6)
                    {
                        amount = 145m / 100 * rate;
                    }
                    else if (rs == 12)
                    {
                        amount = 95m / 100 * rate;
                    }

                    // Same two-decimal rounding through the current culture as the full package,
                    // so Amount always holds the value that is displayed.
                    var amountMessage = amount.ToString("0.00");
                    subscribe.Amount = Convert.ToDecimal(amountMessage);
                    totalamount += subscribe.Amount * subscribe.Period;
                    list.Add(subscribe);
                }
                // Purchases reports fill the same fields and use the same tariff as the Sales
                // block. Only the Type and the RP period differ.
                if (rp > 0) // 报表Purchases
                {
                    subscribe = new Subscribe();
                    subscribe.IDAB = sessionIDAB;
                    subscribe.IsPaid = (short)EnumHelper.Status.Enable;
                    subscribe.Type = SubscribeType.ReportPur;
                    subscribe.SubscribeDate = nowDate;
                    subscribe.UserAccount = 0;
                    subscribe.RefNO = 0;
                    subscribe.PayDate = nowDate;
                    subscribe.Period = rp;
                    reMessage += string.Format(Resources.InventoryText.PayPalReportsZone, subscribe.Type, subscribe.Period);
                    subscribe.NO = Int32.MaxValue;
                    subscribe.Cur = curName;
                    if (rp == 1)
                    {
                        amount = 195m / 100 * rate;
                    }
                    else if (rp == 6)
                    {
                        amount = 145m / 100 * rate;
                    }
                    else if (rp == 12)
                    {
                        amount = 95m / 100 * rate;
                    }

                    var amountMessage = amount.ToString("0.00");
                    subscribe.Amount = Convert.ToDecimal(amountMessage);
                    totalamount += subscribe.Amount * subscribe.Period;
                    list.Add(subscribe);
                }
                // One request value serves two products. When RegistType is "s", the item is
                // PremiumServices with the standard-accounting message text. Otherwise it is
                // ReportVarious with the reports message. The price is the same in both cases.
                if (rv > 0) // 报表Various 或者 高级会计 （高级会计与报表不同收费是一样的）
                {
                    subscribe = new Subscribe();
                    subscribe.IDAB = sessionIDAB;
                    subscribe.IsPaid = (short)EnumHelper.Status.Enable;

                    if (RegistType == "s")  // 如果RegistType == "s"表示是高级会计
                    {
                        subscribe.Type = SubscribeType.PremiumServices;
                    }
                    else
                    {
                        subscribe.Type = SubscribeType.ReportVarious;
                    }

                    subscribe.SubscribeDate = nowDate;
                    subscribe.UserAccount = 0;
                    subscribe.RefNO = 0;
                    subscribe.PayDate = nowDate;
                    subscribe.Period = rv;
                    if (RegistType == "s")
                    {
                        reMessage += string.Format(Resources.InventoryText.PayPalStandardAcct, subscribe.Type, subscribe.Period);
                    }
                    else
                    {
                        reMessage += string.Format(Resources.InventoryText.PayPalReportsZone, subscribe.Type, subscribe.Period);
                    }
                    subscribe.NO = Int32.MaxValue;
                    subscribe.Cur = curName;
                    if (RegistType == "s")  // 如果RegistType == "s"表示是高级会计
                    {
                        if (rv == 1)
                        {
                            amount = 195m / 100 * rate; // 高级会计与报表Various不同，收费是一样的
                        }
                        else if (rv == 6)
                        {
                            amount = 145m / 100 * rate; // 高级会计与报表Various不同，收费是一样的
                        }
                        else if (rv == 12)
                        {
                            amount = 95m / 100 * rate; // 高级会计与报表Various不同，收费是一样的
                        }
                    }
                    else
                    {
                        if (rv == 1)
                        {
                            amount = 195m / 100 * rate;
                        }
                        else if (rv == 6)
                        {
                            amount = 145m / 100 * rate;
                        }
                        else if (rv == 12)
                        {
                            amount = 95m / 100 * rate;
                        }
                    }

                    var amountMessage = amount.ToString("0.00");
                    subscribe.Amount = Convert.ToDecimal(amountMessage);
                    totalamount += subscribe.Amount * subscribe.Period;
                    list.Add(subscribe);
                }
                // The Functions zone uses the PayPalZone message rather than PayPalReportsZone,
                // but the same 1.95 / 1.45 / 0.95 tariff as the report zones.
                if (rf > 0) // Functions zone
                {
                    subscribe = new Subscribe();
                    subscribe.IDAB = sessionIDAB;
                    subscribe.IsPaid = (short)EnumHelper.Status.Enable;
                    subscribe.Type = SubscribeType.FunctionZone;
                    subscribe.SubscribeDate = nowDate;
                    subscribe.UserAccount = 0;
                    subscribe.RefNO = 0;
                    subscribe.PayDate = nowDate;
                    subscribe.Period = rf;
                    reMessage += string.Format(Resources.InventoryText.PayPalZone, subscribe.Type, subscribe.Period);
                    subscribe.NO = Int32.MaxValue;
                    subscribe.Cur = curName;
                    if (rf == 1)
                    {
                        amount = 195m / 100 * rate;
                    }
                    else if (rf == 6)
                    {
                        amount = 145m / 100 * rate;
                    }
                    else if (rf == 12)
                    {
                        amount = 95m / 100 * rate;
                    }

                    var amountMessage = amount.ToString("0.00");
                    subscribe.Amount = Convert.ToDecimal(amountMessage);
                    totalamount += subscribe.Amount * subscribe.Period;
                    list.Add(subscribe);
                }

            }

            // Checked after both branches above, so multi-user can come with a full package or
            // with any mix of zones. UserAccount holds the number of extra users. It selects the
            // multi-user labels and also multiplies the row total.
            if (up > 0 && txtUser > 0) // 多用户
            {
                subscribe = new Subscribe();
                subscribe.IDAB = sessionIDAB;
                subscribe.IsPaid = (short)EnumHelper.Status.Enable;
                subscribe.Type = SubscribeType.User;
                subscribe.Period = up;
                subscribe.SubscribeDate = nowDate;
                subscribe.UserAccount = txtUser;
                subscribe.RefNO = 0;
                subscribe.PayDate = nowDate;
                reMessage += string.Format(Resources.InventoryText.PayPalUserZone, subscribe.UserAccount, subscribe.Period);
                subscribe.NO = Int32.MaxValue;
                subscribe.Cur = curName;
                if (RegistType == "s") // 如果RegistType == "s"表示是高级会计的多用户购买使用费，与上边计算不同
                {
                    // Per-user monthly price: 0.5 for 12 months, 0.7 for 6 months, and 0.9 for any
                    // other positive term such as 1 or 3. Both RegistType branches apply the same
                    // figures.
                    if (up == 12)
                    {
                        amount = 5m / 10 * rate; // 高级会计的多用户购买使用费，与上边计算不同
                    }
                    else if (up == 6)
                    {
                        amount = 7m / 10 * rate; // 高级会计的多用户购买使用费，与上边计算不同
                    }
                    else
                    {
                        amount = 9m / 10 * rate; // 高级会计的多用户购买使用费，与上边计算不同
                    }
                }
                else
                {
                    if (up == 12)
                    {
                        amount = 5m / 10 * rate;
                    }
                    else if (up == 6)
                    {
                        amount = 7m / 10 * rate;
                    }
                    else
                    {
                        amount = 9m / 10 * rate;
                    }
                }
                var amountMessage = amount.ToString("0.00");
                subscribe.Amount = Convert.ToDecimal(amountMessage);
                // The multi-user total also multiplies by the user count. For example, 3 users for
                // 12 months in USD give 0.50 × 12 × 3 = 18.00.
                totalamount += subscribe.Amount * subscribe.Period * subscribe.UserAccount;
                list.Add(subscribe);
            }

            // Loads the account's existing subscriptions from the earliest possible date up to the
            // optional "to" request date, with no upper limit when it is absent, and keeps only
            // the paid ones. This list drives the help icon, the start date of every new row and
            // the action cell.
            var l = subscribeService.Get(sessionIDAB, DateTime.MinValue, RequestHelper.GetDateTime("to", DateTime.MaxValue)).Where(c => c.IsPaid == (short)EnumHelper.Status.Enable).ToList();
            List<JsonRow> rows = new List<JsonRow>();
            var cell = new ArrayList();
            // Row ids run 1, 2, 3 and so on across all items, including the four extra rows that a
            // full package adds.
            int id = 0;
            DateTime date = new DateTime(1900, 1, 1);
            int period = 0;
            Subscribe firstPaid = null;
            String helpChar = "";
            // Each item yields a row of seventeen cells in a fixed column order. The order is:
            // amount, users, status, NO, RefNO, subscribe date, zone, detail, start, months,
            // expiry, days left, currency, total, action, a blank and the help icon. The
            // full-package sub-rows keep the same order.
            foreach (var entry in list)
            {
                cell = new ArrayList();
                helpChar = "";
                period = 0;

                cell.Add(Common.FormatAmountReport(entry.Amount));
                cell.Add(entry.UserAccount);
                        cell.Add("Paid");
                        firstPaid = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable).OrderBy(c => c.NO).FirstOrDefault();
                        // Paid records of the same type, or any full package (which covers every
                        // zone), cause the info-icon markup to be put in the last cell.
                        var pSales = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable
                        && (c.Type == entry.Type
                        || c.Type == SubscribeType.ReportAll)
                        );
                        if (pSales.Count() > 0)
                        {
                            helpChar = @"<SPAN class='ui-icon ui-icon-info' style='float:left;border:1px;' onmouseover=""ShowComment(this,'#tipCommentSubscribe',100);"" onmouseout=""HideComment('#tipCommentSubscribe');""></SPAN>";
                            period = pSales.Sum(c => c.Period);
                        }

                        // Common.GetExpiredDate receives the paid list and the item. Its result is
                        // compared with SubscribeDate to decide where the new term starts.
                        DateTime startDate = Common.GetExpiredDate(l, entry);

                        // If the returned date is today or later, the new term starts the day
                        // after it. Otherwise the new term starts on today's date.
                        if (entry.SubscribeDate <= startDate)
                        {
                            // 往后顺延一天
                            date = startDate.AddDays(1);
                        }
                        else
                        {
                            date = entry.SubscribeDate;
                        }                      
                        cell.Add(entry.NO);
                        // A RefNO of 0 shows as an empty cell. Some of the sub-rows below test
                        // RefNO == 0 instead, with the same effect.
                        if (entry.RefNO > 0)
                        {
                            cell.Add(entry.RefNO);
                        }
                        else
                        {
                            cell.Add("");
                        }
                        cell.Add(entry.SubscribeDate.ToShortDateString());
                        // A UserAccount of 0 means a zone item. Any other value marks the
                        // multi-user item, which is labelled as multi-user whatever its Type.
                        if (entry.UserAccount == 0)
                        {
                            if (entry.Type == SubscribeType.ReportAll)
                            {
                                cell.Add(Resources.InventoryText.FullPackage);
                            }
                            else if (entry.Type == SubscribeType.FunctionZone)
                            {
                                cell.Add(Resources.InventoryText.FunctionsZone);
                            }
                            else if (entry.Type == SubscribeType.PremiumServices)
                            {
                                cell.Add(Resources.WebText.StandardAccounting);
                            }
                            else
                            {
                                cell.Add(Resources.InventoryText.ReportsZone);
                            }
                        }
                        else
                        {
                            cell.Add(Resources.InventoryText.MultiUsersZone);
                        }
                // The detail cell names what is covered. Every Type created in this method has a
                // matching branch, so a zone row always gets this cell.
                if (entry.UserAccount == 0)
                {
                    if (entry.Type == SubscribeType.FunctionZone)
                    {
                        cell.Add(Resources.InventoryText.InvAllocFixedAssets);
                    }
                    else
                    {
                        if (entry.Type == SubscribeType.ReportAll)
                        {
                            cell.Add(Resources.InventoryText.AllAnalysisReports);
                        }
                        else if (entry.Type == SubscribeType.ReportSales)
                        {
                            cell.Add(Resources.InventoryText.SalesAnalysisReports);
                        }
                        else if (entry.Type == SubscribeType.ReportPur)
                        {
                            cell.Add(Resources.InventoryText.PurchasesAnalysisReports);
                        }
                        else if (entry.Type == SubscribeType.ReportVarious)
                        {
                            cell.Add(Resources.InventoryText.VariousAnalysisReports);
                        }
                        else if (entry.Type == SubscribeType.FunctionZone)
                        {
                            cell.Add(Resources.InventoryText.FunctionsZone);
                        }
                        else if (entry.Type == SubscribeType.User)
                        {
                            cell.Add(Resources.InventoryText.MultiUsersZone);
                        }
                        else if (entry.Type == SubscribeType.PremiumServices)
                        {
                            cell.Add(Resources.InventoryText.PremiumServices);
                        }
                    }
                }
                else
                {
                    // Both branches produce the same form of text: the Type value followed by the
                    // UserCount text for the number of users.
                    if (entry.UserAccount == 1)
                    {
                        cell.Add(entry.Type + string.Format(Resources.InventoryText.UserCount, 1));
                    }
                    else
                    {
                        cell.Add(entry.Type + string.Format(Resources.InventoryText.UserCount, entry.UserAccount));
                    }
                }
                cell.Add(date.ToShortDateString());
                cell.Add(string.Format(Resources.InventoryText.MonthCount, entry.Period));
                // The term ends the day before the same day-of-month Period months later, so a
                // 6-month term that starts on the 15th ends on the 14th six months on. AddMonths
                // clamps to the end of the month, so a start on the 31st first lands on the last
                // day of a shorter month before the day is subtracted.
                DateTime expiredDate = date.AddMonths(entry.Period).AddDays(-1);
                cell.Add(expiredDate.ToShortDateString());
                // Days left counts both ends of the range. A term that ends today gives 1, and one
                // that ended yesterday gives 0.
                cell.Add(expiredDate.Subtract(DateTime.Now.Date).Days + 1);
                cell.Add(entry.Cur);

                // Total for the whole term: Amount × Period for zones, and additionally ×
                // UserAccount for multi-user.
                if (entry.UserAccount == 0)
                {
                    cell.Add(Common.FormatAmount(entry.Amount * entry.Period));
                }
                else
                {
                    cell.Add(Common.FormatAmount(entry.Amount * entry.Period * entry.UserAccount));
                }
                
                // If any paid record already points to this item's NO through RefNO, the action
                // cell is left empty. Otherwise the cell carries the NO.
                var isReports = l.Where(c => c.RefNO == entry.NO);
                if (isReports != null && isReports.Count() > 0)
                {
                    cell.Add("");
                }
                else
                {
                    cell.Add(entry.NO);
                }
                cell.Add("");
                cell.Add(helpChar);
                // The pre-increment makes the first row id "1".
                rows.Add(new JsonRow() { id = (++id).ToString(), cell = cell });
                // A full package is followed by four zero-priced rows, for Sales, Purchases,
                // Various and Functions. Each row gets its own start and expiry, worked out
                // against paid records of that zone or of any full package.
                if (entry.Type == SubscribeType.ReportAll)
                {
                    helpChar = "";
                    cell = new ArrayList();
                    period = 0;

                    cell.Add("0");
                    cell.Add("0");
                    cell.Add(Resources.InventoryText.Paid);
                    firstPaid = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable).OrderBy(c => c.NO).FirstOrDefault();
                    pSales = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable
                        && (c.Type == SubscribeType.ReportSales || c.Type == SubscribeType.ReportAll)
                        );
                    if (pSales.Count() > 0)
                    {
                        helpChar = @"<SPAN class='ui-icon ui-icon-info' style='float:left;border:1px;' onmouseover=""ShowComment(this,'#tipCommentSubscribe',100);"" onmouseout=""HideComment('#tipCommentSubscribe');""></SPAN>";
                        period = pSales.Sum(c => c.Period);
                    }
                    // The item's Type is switched before calling GetExpiredDate, so that the start
                    // date is worked out for the Sales zone and not for the full package. The
                    // sub-row reuses the parent's NO, RefNO, SubscribeDate, Period and currency.
                    entry.Type = SubscribeType.ReportSales;

                    startDate = Common.GetExpiredDate(l, entry);

                    if (entry.SubscribeDate <= startDate)
                    {
                        // 往后顺延一天
                        date = startDate.AddDays(1);
                    }
                    else
                    {
                        date = entry.SubscribeDate;
                    }
                    cell.Add(entry.NO);
                    if (entry.RefNO == 0)
                    {
                        cell.Add("");
                    }
                    else
                    {
                        cell.Add(entry.RefNO);
                    }
                    cell.Add(entry.SubscribeDate.ToShortDateString());
                    cell.Add(Resources.InventoryText.ReportsZone);
                    cell.Add(SubscribeType.ReportSales);
                    cell.Add(date.ToShortDateString());
                    cell.Add(string.Format(Resources.InventoryText.MonthCount, entry.Period));
                    expiredDate = date.AddMonths(entry.Period).AddDays(-1);
                    cell.Add(expiredDate.ToShortDateString());
                    cell.Add(expiredDate.Subtract(DateTime.Now.Date).Days + 1);
                    cell.Add(entry.Cur);
                    // The total cell shows the Included text instead of an amount, and the action
                    // cell and the cell after it stay empty.
                    cell.Add(Resources.InventoryText.Included);
                    cell.Add("");
                    cell.Add("");
                    cell.Add(helpChar);
                    rows.Add(new JsonRow() { id = (++id).ToString(), cell = cell });

                    cell = new ArrayList();
                    helpChar = "";
                    period = 0;

                    cell.Add("0");
                    cell.Add("0");
                    cell.Add(Resources.InventoryText.Paid);
                    firstPaid = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable).OrderBy(c => c.NO).FirstOrDefault();
                    pSales = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable
                        && (c.Type == SubscribeType.ReportPur || c.Type == SubscribeType.ReportAll)
                        );
                    if (pSales.Count() > 0)
                    {
                        helpChar = @"<SPAN class='ui-icon ui-icon-info' style='float:left;border:1px;' onmouseover=""ShowComment(this,'#tipCommentSubscribe',100);"" onmouseout=""HideComment('#tipCommentSubscribe');""></SPAN>";
                        period = pSales.Sum(c => c.Period);
                    }
                    // The same steps are repeated for Purchases. Type must be set before the
                    // GetExpiredDate call that follows it, or the previous zone's expiry would be
                    // used.
                    entry.Type = SubscribeType.ReportPur;

                    startDate = Common.GetExpiredDate(l, entry);

                    if (entry.SubscribeDate <= startDate)
                    {
                        // 往后顺延一天
                        date = startDate.AddDays(1);
                    }
                    else
                    {
                        date = entry.SubscribeDate;
                    }
                    cell.Add(entry.NO);
                    if (entry.RefNO > 0)
                    {
                        cell.Add(entry.RefNO);
                    }
                    else
                    {
                        cell.Add("");
                    }
                    cell.Add(entry.SubscribeDate.ToShortDateString());
                    cell.Add(Resources.InventoryText.ReportsZone);
                    cell.Add(SubscribeType.ReportPur);
                    cell.Add(date.ToShortDateString());
                    cell.Add(string.Format(Resources.InventoryText.MonthCount, entry.Period));
                    expiredDate = date.AddMonths(entry.Period).AddDays(-1);
                    cell.Add(expiredDate.ToShortDateString());
                    cell.Add(expiredDate.Subtract(DateTime.Now.Date).Days + 1);
                    cell.Add(entry.Cur);
                    cell.Add(Resources.InventoryText.Included);
                    cell.Add("");
                    cell.Add("");
                    cell.Add(helpChar);
                    rows.Add(new JsonRow() { id = (++id).ToString(), cell = cell });

                    cell = new ArrayList();
                    helpChar = "";
                    period = 0;

                    cell.Add("0");
                    cell.Add("0");
                    cell.Add(Resources.InventoryText.Paid);
                    firstPaid = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable).OrderBy(c => c.NO).FirstOrDefault();
                    pSales = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable
                        && (c.Type == SubscribeType.ReportVarious || c.Type == SubscribeType.ReportAll)
                        );
                    if (pSales.Count() > 0)
                    {
                        helpChar = @"<SPAN class='ui-icon ui-icon-info' style='float:left;border:1px;' onmouseover=""ShowComment(this,'#tipCommentSubscribe',100);"" onmouseout=""HideComment('#tipCommentSubscribe');""></SPAN>";
                        period = pSales.Sum(c => c.Period);
                    }
                    // Various zone: the type again changes before the expiry lookup, and the
                    // detail cell shows the type value.
                    entry.Type = SubscribeType.ReportVarious;

                    startDate = Common.GetExpiredDate(l, entry);

                    if (entry.SubscribeDate <= startDate)
                    {
                        // 往后顺延一天
                        date = startDate.AddDays(1);
                    }
                    else
                    {
                        date = entry.SubscribeDate;
                    }
                    cell.Add(entry.NO);
                    if (entry.RefNO == 0)
                    {
                        cell.Add("");
                    }
                    else
                    {
                        cell.Add(entry.RefNO);
                    }
                    cell.Add(entry.SubscribeDate.ToShortDateString());
                    cell.Add(Resources.InventoryText.ReportsZone);
                    cell.Add(SubscribeType.ReportVarious);
                    cell.Add(date.ToShortDateString());
                    cell.Add(string.Format(Resources.InventoryText.MonthCount, entry.Period));
                    expiredDate = date.AddMonths(entry.Period).AddDays(-1);
                    cell.Add(expiredDate.ToShortDateString());
                    cell.Add(expiredDate.Subtract(DateTime.Now.Date).Days + 1);
                    cell.Add(entry.Cur);
                    cell.Add(Resources.InventoryText.Included);
                    cell.Add("");
                    cell.Add("");
                    cell.Add(helpChar);
                    rows.Add(new JsonRow() { id = (++id).ToString(), cell = cell });

                    cell = new ArrayList();
                    helpChar = "";
                    period = 0;

                    cell.Add("0");
                    cell.Add("0");
                    cell.Add(Resources.InventoryText.Paid);
                    firstPaid = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable).OrderBy(c => c.NO).FirstOrDefault();
                    pSales = l.Where(c => c.IsPaid == (short)EnumHelper.Status.Enable
                        && (c.Type == SubscribeType.FunctionZone || c.Type == SubscribeType.ReportAll)
                        );
                    if (pSales.Count() > 0)
                    {
                        helpChar = @"<SPAN class='ui-icon ui-icon-info' style='float:left;border:1px;' onmouseover=""ShowComment(this,'#tipCommentSubscribe',100);"" onmouseout=""HideComment('#tipCommentSubscribe');""></SPAN>";
                        period = pSales.Sum(c => c.Period);
                    }
                    // Functions zone: the expiry is looked up for FunctionZone, and the detail
                    // cell uses SubscribeString.FunctionZoneDetail instead of the type value.
                    entry.Type = SubscribeType.FunctionZone;

                    startDate = Common.GetExpiredDate(l, entry);

                    if (entry.SubscribeDate <= startDate)
                    {
                        // 往后顺延一天
                        date = startDate.AddDays(1);
                    }
                    else
                    {
                        date = entry.SubscribeDate;
                    }
                    cell.Add(entry.NO);
                    if (entry.RefNO == 0)
                    {
                        cell.Add("");
                    }
                    else
                    {
                        cell.Add(entry.RefNO);
                    }
                    cell.Add(entry.SubscribeDate.ToShortDateString());
                    cell.Add(Resources.InventoryText.FunctionsZone);
                    cell.Add(SubscribeString.FunctionZoneDetail);
                    cell.Add(date.ToShortDateString());
                    cell.Add(string.Format(Resources.InventoryText.MonthCount, entry.Period));
                    expiredDate = date.AddMonths(entry.Period).AddDays(-1);
                    cell.Add(expiredDate.ToShortDateString());
                    cell.Add(expiredDate.Subtract(DateTime.Now.Date).Days + 1);
                    cell.Add(entry.Cur);
                    cell.Add(Resources.InventoryText.Included);
                    cell.Add("");
                    cell.Add("");
                    cell.Add(helpChar);
                    rows.Add(new JsonRow() { id = (++id).ToString(), cell = cell });

                    // Restores the original type, so that the Subscribe in list ends the loop as a
                    // full package again. Without this it would keep FunctionZone from the last
                    // sub-row.
                    entry.Type = SubscribeType.ReportAll;
                }
            }
            // Returns everything as a single page. records equals the number of rows, and userdata
            // carries a fixed Order_Num of 100.
            String w = Json.Get(new { page = 1, total = 1, records = rows.Count, rows = rows, userdata = new { Order_Num = (100) } });
            context.Response.Write(w);
        }

        /// <summary>
        /// Returning false means a new handler instance is created for each request.
        /// </summary>
        public bool IsReusable
        {
            get {
                return false;
            }
        }
    }
}
