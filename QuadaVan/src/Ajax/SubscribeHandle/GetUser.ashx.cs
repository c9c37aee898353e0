/*
 * Returns the subscriptions of the account held in the session as JSON grid rows for a date range.
 * The thread culture is first set from the stored language, so dates and resource texts come out
 * localized. Subscriptions between the from and to parameters are fetched, paid ones first. Each
 * is flattened into a fixed sequence of cells: amount, status, numbers, dates, paid-to date, days
 * left, currency, total and an action value. The whole result goes out as a single page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.Core.Model;
using System.Web.SessionState;
using System.Collections;
using Zero.Core.Infrastructure;
using System.Threading;
using System.Globalization;
using System.Web.Services;
using System.Xml.Serialization;
using Zero.Core;
using Resources;
using Unity;

namespace QuadaVan.Ajax.SubscribeHandle
{
    /// <summary>
    /// GetUser 的摘要说明
    /// </summary>
    [WebService(Namespace="http://tempuri.org/")]
    [WebServiceBindingAttribute(ConformsTo =WsiProfiles.BasicProfile1_1)]
    public class GetUser : IHttpHandler,IRequiresSessionState 
    {

        public void ProcessRequest(HttpContext context)
        {
            ICommonInformation commonInf=Helper.getContainer().Resolve<CommonInformation>();

            ISubscribeService subscribeService = Helper.getContainer().Resolve<ISubscribeService>();

            // Both culture settings have to come before the formatting and InventoryText lookups
            // below, because ToShortDateString and resource strings read them.
            string lag = commonInf.GetLanguage();
            //设置当前线程区域化信息

            Thread.CurrentThread.CurrentCulture = new CultureInfo(lag);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lag);

            context.Response.ContentType = "text/plain";

            #region 取得参数

            long accountID = commonInf.GetSessionIDAB();

            // By default the range covers the last three months and ends today; adding one day
            // keeps it from reaching back onto the same day of the month three months ago.
            DateTime start = RequestHelper.GetDateTime("from", DateTime.Now.Date.AddMonths(-3).AddDays(1));
            DateTime end = RequestHelper.GetDateTime("to", DateTime.Now.Date);
            #endregion

            // Paid rows (IsPaid 1) come first, then rows are sorted by ascending pay date and then
            // by subscription number.
            List<Subscribe> list = subscribeService.GetUser(accountID, start, end).OrderByDescending(c => c.IsPaid).ThenBy(c => c.PayDate).ThenBy(c => c.NO).ToList();

            List<JsonRow> rows = new List<JsonRow>();

            ArrayList arrlist = new ArrayList();
            int i = 0;
            // Holds the pay date of the latest paid entry. It is set on every paid row before use
            // and read only for paid rows, so the second pay-date cell always equals the first.
            DateTime payDate = new DateTime(1900, 1, 1);

            foreach (var entry in list)
            {
                arrlist = new ArrayList();
                // Cells are positional: adding or reordering entries shifts every later column the
                // client reads.
                arrlist.Add(Common.FormatAmountReport(entry.Amount));

                arrlist.Add(entry.UserAccount);
                arrlist.Add("");

                if (entry.IsPaid == (short)1)
                {
                    arrlist.Add(InventoryText.Paid);

                    payDate = entry.PayDate;
                }
                else
                    arrlist.Add(InventoryText.Subscribe);

                arrlist.Add(entry.NO);

                // A RefNO of zero or less means no reference and leaves the cell blank.
                if (entry.RefNO > 0)
                {
                    arrlist.Add(entry.RefNO);
                }
                else
                {
                    arrlist.Add("");
                }

                arrlist.Add(entry.SubscribeDate.ToShortDateString());

                arrlist.Add(entry.UserAccount);

                if (entry.IsPaid == 0)
                {
                    arrlist.Add("");
                }
                else
                {
                    arrlist.Add(FormatDate(entry.PayDate));
                }
                if (entry.IsPaid == 0)
                {
                    arrlist.Add("");
                }
                else
                {
                    arrlist.Add(FormatDate(payDate));
                }

                arrlist.Add(string.Format(InventoryText.MonthCount, entry.Period));

                // A pay date at or before the 1900 sentinel means the entry is unpaid, so both the
                // paid-to and days-left cells are blanked.
                if (entry.PayDate <= new DateTime(1900, 1, 1))
                {
                    arrlist.Add("");
                    arrlist.Add("");
                }
                else
                {
                    // Paid-to is the day before the period ends: paid on the 10th with Period 12
                    // gives the 9th of the same month a year later.
                    DateTime dt = entry.PayDate.AddMonths(entry.Period);

                    DateTime payto = dt.AddDays(-1);

                    arrlist.Add(payto.ToShortDateString());

                    // Days left counts today inclusively: a paid-to date of today gives 1,
                    // yesterday gives 0, and expired periods go negative.
                    arrlist.Add(payto.Subtract(DateTime.Now.Date).Days + 1);
                }

                arrlist.Add(entry.Cur);

                // A UserAccount of 0 counts as one user; otherwise the total is Amount × Period ×
                // users, e.g. 5 × 12 × 3 = 180.
                if (entry.UserAccount == 0)
                    arrlist.Add(Common.FormatAmount(entry.Amount * entry.Period));
                else
                    arrlist.Add(Common.FormatAmount(entry.Amount * entry.Period * entry.UserAccount));

                if (entry.IsPaid == 1)
                {
                    // A paid row that another row in this range references through RefNO gets -1;
                    // otherwise it carries its own NO.
                    var others = list.Where(c => c.RefNO == entry.NO);

                    if ((others != null) && (others.Count() > 0))
                    {
                        arrlist.Add("-1");
                    }
                    else
                    {
                        arrlist.Add(entry.NO);
                    }

                }
                else
                {
                    arrlist.Add("");
                }

                // Row ids are 1-based and follow the sorted order.
                rows.Add(new JsonRow() { id = (i + 1).ToString(), cell = arrlist });

                i++;

            }


            // Everything is sent as one page whose total is the row count.
            context.Response.Write(Json.Get(new { page = 1, gridpage = 1, total = rows.Count, rows = rows, userdata = new { actionType = 100 } }));
        }
        private string FormatDate(DateTime date)
        {
            return date.ToShortDateString();
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
