/*
 * Exports the current account book's subscription bills as a CSV download named
 * BillDetailsSummary.csv. Page_Load loads every subscription up to the "to" request date and keeps
 * those whose SubscribeDate lies between "from" and "to". It writes a title, a header row and one
 * 13-cell row per subscription. A ReportAll subscription gets four more rows, for sales, purchase
 * and various reports and the function zone, each built by switching entry.Type before calling
 * Common.GetExpiredDate. payDate and lastNO carry over from one entry to the next, so the output
 * depends on the sort order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Text;
using Unity;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Infrastructure;

namespace QuadaVan.Sub
{
    public partial class ExportBill : Zero.WebHelper.BasePage
    {
        /// <summary>
        /// 页面载入事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            ISubscribeService subscribeService = Helper.getContainer().Resolve<ISubscribeService>();

            //1、当前账套
            long currentAB = commonInformation.GetSessionIDAB();

            //2、所有订阅数据数据（截止查询时间）
            List<Subscribe> subscribes = subscribeService.Get(currentAB, DateTime.MinValue, RequestHelper.GetDateTime("to", DateTime.MaxValue));
            // subscribes holds the whole history up to "to" and is what GetExpiredDate is given,
            // so subscriptions before "from" still count toward an expiry; list holds only the
            // rows to print. Sorting IsPaid descending puts every IsPaid 1 entry before any IsPaid
            // 0 entry, then orders by PayDate and NO.
            List<Subscribe> list = subscribes.Where(c => c.SubscribeDate >= RequestHelper.GetDateTime("from", DateTime.MinValue)
                                                && c.SubscribeDate <= RequestHelper.GetDateTime("to", DateTime.MaxValue))
                                             .OrderByDescending(c => c.IsPaid)
                                             .ThenBy(c => c.PayDate)
                                             .ThenBy(c => c.NO)
                                             .ToList();

            // Title line followed by one empty line before the header.
            StringBuilder sb = new StringBuilder();
            sb.Append(Resources.JQuery.TitleBillDetailsSummary);
            sb.Append("\n");
            sb.Append("\n");
            // The leading comma leaves the first column untitled; that column receives the status
            // word (Paid, Trial, Subscribe or As above). The thirteen header cells line up with
            // the thirteen cells each row appends below.
            sb.Append(", " + Resources.JQuery.No + ", " + Resources.JQuery.RenewUse + ", " + Resources.JQuery.SubscriptionDate + ", " + Resources.JQuery.Type + ", " + Resources.JQuery.Details + "," + Resources.JQuery.PayDate
                        + ", " + Resources.JQuery.StartFrom + ", " + Resources.JQuery.Period + ", " + Resources.JQuery.ExpiredOn
                        + ", " + Resources.JQuery.TimeRemainingDays + ", " + Resources.JQuery.Currency + ", " + Resources.JQuery.Cost + "");
            sb.Append("\n");
            // Start date of the current paid period, shared across iterations and reassigned only
            // for paid entries. An unpaid row whose PayDate is later than the 1900-01-01 sentinel
            // therefore uses the value left by the last paid entry.
            DateTime payDate = new DateTime(1900, 01, 01);
            // Previous unpaid entry's NO, starting at 0, so the first unpaid entry always shows
            // Subscribe.
            int lastNO = 0;
            foreach (Subscribe entry in list)
            {
                DateTime expiredDate;

                // Status cell for a paid entry: Paid when an amount was charged, Trial when Amount
                // is zero or less.
                if (entry.IsPaid == 1)
                {
                    if (entry.Amount > 0)
                        sb.Append(Resources.InventoryText.Paid);
                    else
                        sb.Append(Resources.InventoryText.Trial);

                    // Expiry from the full subscribes history for this entry's current Type, used
                    // only to decide where the new period starts.
                    expiredDate = Common.GetExpiredDate(subscribes, entry);

                    // A payment made on or before the existing expiry starts the day after it, so
                    // periods run back to back; a later payment starts on its own date. With
                    // coverage to the 10th, a payment on the 5th starts on the 11th, while one on
                    // the 15th starts on the 15th.
                    if (entry.PayDate <= expiredDate)
                    {
                        payDate = expiredDate.AddDays(1);
                    }
                    else
                    {
                        payDate = entry.PayDate;
                    }
                }
                else
                {
                    // Consecutive unpaid entries with the same NO show Subscribe once and As above
                    // after that.
                    if (lastNO != entry.NO)
                        sb.Append(Resources.InventoryText.Subscribe);
                    else
                        sb.Append(Resources.InventoryText.AsAbove);
                    // Updated only in the unpaid branch, so a paid entry in between does not reset
                    // the comparison.
                    lastNO = entry.NO;
                }

                sb.Append(",");
                sb.Append("" + entry.NO);
                sb.Append(",");
                // RenewUse cell. An entry with a RefNO of zero or less shows Renewed when another
                // row in list points to it, and an empty cell otherwise. An entry with a positive
                // RefNO shows the number it renews.
                if (!(entry.RefNO > 0))
                {
                    // Searches only the filtered list, so a renewal dated outside the from/to
                    // window does not mark this entry.
                    IEnumerable<Subscribe> refList = list.Where(c => c.RefNO == entry.NO);
                    if (refList != null && refList.Count() > 0)
                    {
                        sb.Append(Resources.JQuery.Renewed);
                    }
                    else
                    {
                        sb.Append("");
                    }
                }
                else
                {
                    sb.Append(entry.RefNO);
                }
                sb.Append(",");

                sb.Append(entry.SubscribeDate.ToShortDateString());
                sb.Append(",");
                // Type cell: single-user entries map ReportAll, FunctionZone and every other type
                // to their zone labels; any non-zero UserAccount is labelled as the multi-user
                // zone.
                if (entry.UserAccount == 0)
                {

                    if (entry.Type == SubscribeType.ReportAll)
                    {
                        sb.Append(Resources.InventoryText.FullPackage);
                    }
                    else if (entry.Type == SubscribeType.FunctionZone)
                    {
                        sb.Append(Resources.InventoryText.FunctionsZone);
                    }
                    else
                    {
                        sb.Append(Resources.InventoryText.ReportsZone);
                    }
                }
                else
                {
                    sb.Append(Resources.InventoryText.MultiUsersZone);
                }
                sb.Append(",");
                // Details cell: the function-zone detail text for FunctionZone, the Type value
                // itself for other single-user entries, and the Type followed by a user count for
                // multi-user entries.
                if (entry.UserAccount == 0)
                {
                    if (entry.Type == SubscribeType.FunctionZone)
                    {
                       
                        sb.Append(SubscribeString.FunctionZoneDetail);
                    }
                    else
                    {
                        sb.Append(entry.Type);
                    }
                }
                else
                {
                    if (entry.UserAccount == 1)
                        sb.Append(entry.Type + string.Format(Resources.InventoryText.UserCount, 1));
                    else
                        sb.Append(entry.Type + string.Format(Resources.InventoryText.UserCount, entry.UserAccount));
                }

                sb.Append(",");
                // PayDate cell: the payment date for a charged paid entry, NA for a paid trial,
                // empty for an unpaid entry.
                if (entry.IsPaid == 1)
                {
                    if (entry.Amount > 0)
                        sb.Append(Helper.FormatDate(entry.PayDate));
                    else
                        sb.Append(Resources.Report.NA);
                }
                else
                {
                    sb.Append("");
                }

                sb.Append(",");
                // StartFrom cell: the computed payDate for a charged entry, the SubscribeDate for
                // a trial, empty for an unpaid entry.
                if (entry.IsPaid == 0)
                {
                    sb.Append("");
                }
                else
                {
                    if (entry.Amount > 0)
                        sb.Append(Helper.FormatDate(payDate));
                    else
                        sb.Append(Helper.FormatDate(entry.SubscribeDate));
                }

                sb.Append(",");
                // Period cell: a month count for charged entries, the 14-day label when Amount is
                // zero or less.
                if (entry.Amount > 0)
                    sb.Append(String.Format(Resources.InventoryText.MonthCount, entry.Period));
                else
                    sb.Append(Resources.WebText.Days14);

                sb.Append(",");
                // A PayDate on or before the 1900-01-01 sentinel leaves both the ExpiredOn and
                // TimeRemainingDays cells empty; the extra comma keeps the column count at
                // thirteen.
                if (entry.PayDate <= new DateTime(1900, 01, 01))
                {
                    sb.Append("");

                    sb.Append(",");
                    sb.Append("");
                }
                else
                {
                    // The period ends the day before the same calendar day Period months later:
                    // payDate on the 11th with Period 3 gives an end on the 10th three months on.
                    DateTime expDate = payDate.AddMonths(entry.Period).AddDays(-1);
                    sb.Append(Helper.FormatDate(expDate));
                    sb.Append(",");
                    // Counts today and the last day together: ending today gives 1, yesterday
                    // gives 0, and earlier end dates give negative numbers.
                    sb.Append(expDate.Subtract(DateTime.Now.Date).Days + 1);
                }

                sb.Append(",");
                sb.Append(entry.Cur);
                sb.Append(",");
                // Cost cell. A single-user entry shows Amount times Period rounded to two places,
                // or NA when Amount is zero or less. A multi-user entry also multiplies by
                // UserAccount and is never replaced by NA: Amount 9.99, Period 3 and 2 users give
                // 59.94.
                if (entry.UserAccount == 0)
                {
                    if (entry.Amount > 0)
                        sb.Append(Math.Round(entry.Amount * entry.Period, 2));
                    else
                        sb.Append(Resources.Report.NA);
                }
                else
                {
                    sb.Append(Math.Round(entry.Amount * entry.Period * entry.UserAccount, 2));
                }

                sb.Append("\n");


                // A ReportAll entry is followed by four component rows in a fixed order: sales
                // reports, purchase reports, various reports, then the function zone. They share
                // the entry's NO, dates, period and currency.
                if (entry.Type == SubscribeType.ReportAll)
                {
                    if (entry.IsPaid == 1)
                    {
                        if (entry.Amount > 0)
                            sb.Append(Resources.InventoryText.Paid);
                        else
                            sb.Append(Resources.InventoryText.Trial);

                        // Changing Type on the entry object also changes it inside subscribes,
                        // which holds the same object, so GetExpiredDate sees this entry as a
                        // sales-report subscription while the component's expiry is found.
                        entry.Type = SubscribeType.ReportSales;
                        expiredDate = Common.GetExpiredDate(subscribes, entry);

                        if (entry.PayDate <= expiredDate)
                        {
                            payDate = expiredDate.AddDays(1);
                        }
                        else
                        {
                            payDate = entry.PayDate;
                        }

                    }
                    else
                    {
                        // An unpaid ReportAll shows As above on each component row and keeps the
                        // payDate left by earlier entries.
                        sb.Append(Resources.InventoryText.AsAbove);
                    }

                    sb.Append(",");

                    sb.Append(entry.NO);
                    sb.Append(",");
                    // The component rows show only the RefNO number or an empty cell; they never
                    // check list for a Renewed mark.
                    if (entry.RefNO == 0)
                    { sb.Append(""); }
                    else
                    {
                        sb.Append(entry.RefNO);
                    }
                    sb.Append(",");
                    // Unlike the main row, component rows write dates with the current culture's
                    // short date pattern rather than Helper.FormatDate.
                    sb.Append(entry.SubscribeDate.ToShortDateString());

                    sb.Append(",");
                    sb.Append(Resources.InventoryText.ReportsZone);
                    sb.Append(",");
                    // The Details cell holds the component type in place of the ReportAll value.
                    sb.Append(SubscribeType.ReportSales);

                    sb.Append(",");
                    if (entry.IsPaid == 1)
                    {
                        if (entry.Amount > 0)
                            sb.Append(Helper.FormatDate((DateTime)entry.PayDate));
                        else
                            sb.Append(Resources.Report.NA);
                    }
                    else
                    {
                        sb.Append("");
                    }

                    sb.Append(",");

                    if (entry.IsPaid == 0)
                    {
                        sb.Append("");
                    }
                    else
                    {
                        if (entry.Amount > 0)
                            sb.Append(Helper.FormatDate(payDate));
                        else
                            sb.Append(Helper.FormatDate(entry.SubscribeDate));
                    }
                    sb.Append(",");

                    if (entry.Amount > 0)
                        sb.Append(String.Format(Resources.InventoryText.MonthCount, entry.Period));
                    else
                        sb.Append(Resources.WebText.Days14);
                    sb.Append(",");
                    if (entry.PayDate <= new DateTime(1900, 01, 01))
                    {
                        sb.Append("");
                        sb.Append(",");
                        sb.Append("");
                    }
                    else
                    {
                        DateTime expDate = payDate.AddMonths(entry.Period).AddDays(-1);
                        sb.Append(expDate.ToShortDateString());
                        sb.Append(",");
                        sb.Append(expDate.Subtract(DateTime.Now.Date).Days + 1);
                    }

                    sb.Append(",");
                    sb.Append(entry.Cur);
                    sb.Append(",");
                    // Cost cell for a component: Included when the ReportAll row carried a charge,
                    // NA otherwise, since the price is shown once on the main row.
                    if (entry.Amount > 0)
                        sb.Append(Resources.InventoryText.Included);
                    else
                        sb.Append(Resources.Report.NA);

                    sb.Append("\n");

                    if (entry.IsPaid == 1)
                    {
                        if (entry.Amount > 0)
                            sb.Append(Resources.InventoryText.Paid);
                        else
                            sb.Append(Resources.InventoryText.Trial);

                        // Same steps as the sales row, with the expiry looked up for the
                        // purchase-report type.
                        entry.Type = SubscribeType.ReportPur;
                        expiredDate = Common.GetExpiredDate(subscribes, entry);

                        if (entry.PayDate <= expiredDate)
                        {
                            payDate = expiredDate.AddDays(1);
                        }
                        else
                        {
                            payDate = entry.PayDate;
                        }
                    }
                    else
                    {
                        sb.Append(Resources.InventoryText.AsAbove);
                    }

                    sb.Append(",");
                    sb.Append(entry.NO);
                    sb.Append(",");
                    if (!(entry.RefNO > 0))
                    { sb.Append(""); }
                    else
                    {
                        sb.Append(entry.RefNO);
                    }
                    sb.Append(",");
                    sb.Append(entry.SubscribeDate.ToShortDateString());

                    sb.Append(",");
                    sb.Append(Resources.InventoryText.ReportsZone);
                    sb.Append(",");

                    sb.Append(SubscribeType.ReportPur);

                    sb.Append(",");
                    if (entry.IsPaid == 1)
                    {
                        if (entry.Amount > 0)
                            sb.Append(Helper.FormatDate((DateTime)entry.PayDate));
                        else
                            sb.Append(Resources.Report.NA);
                    }
                    else
                    {
                        sb.Append("");
                    }

                    sb.Append(",");

                    if (entry.IsPaid == 0)
                    {
                        sb.Append("");
                    }
                    else
                    {
                        if (entry.Amount > 0)
                            sb.Append(Helper.FormatDate(payDate));
                        else
                            sb.Append(Helper.FormatDate(entry.SubscribeDate));
                    }
                    sb.Append(",");

                    if (entry.Amount > 0)
                        sb.Append(String.Format(Resources.InventoryText.MonthCount, entry.Period));
                    else
                        sb.Append(Resources.WebText.Days14);
                    sb.Append(",");
                    if (entry.PayDate <= new DateTime(1900, 01, 01))
                    {
                        sb.Append("");
                        sb.Append(",");
                        sb.Append("");
                    }
                    else
                    {
                        DateTime expDate = payDate.AddMonths(entry.Period).AddDays(-1);
                        sb.Append(expDate.ToShortDateString());
                        sb.Append(",");
                        sb.Append(expDate.Subtract(DateTime.Now.Date).Days + 1);
                    }

                    sb.Append(",");
                    sb.Append(entry.Cur);
                    sb.Append(",");
                    if (entry.Amount > 0)
                        sb.Append(Resources.InventoryText.Included);
                    else
                        sb.Append(Resources.Report.NA);

                    sb.Append("\n");

                    if (entry.IsPaid == 1)
                    {
                        if (entry.Amount > 0)
                            sb.Append(Resources.InventoryText.Paid);
                        else
                            sb.Append(Resources.InventoryText.Trial);

                        // Same steps again for the various-reports type.
                        entry.Type = SubscribeType.ReportVarious;
                        expiredDate = Common.GetExpiredDate(subscribes, entry);

                        if (entry.PayDate <= expiredDate)
                        {
                            payDate = expiredDate.AddDays(1);
                        }
                        else
                        {
                            payDate = entry.PayDate;
                        }
                    }
                    else
                    {
                        sb.Append(Resources.InventoryText.AsAbove);
                    }

                    sb.Append(",");
                    sb.Append(entry.NO);
                    sb.Append(",");
                    if (entry.RefNO == 0)
                    { sb.Append(""); }
                    else
                    {
                        sb.Append(entry.RefNO);
                    }
                    sb.Append(",");
                    sb.Append(entry.SubscribeDate.ToShortDateString());

                    sb.Append(",");
                    sb.Append(Resources.InventoryText.ReportsZone);
                    sb.Append(",");

                    sb.Append(SubscribeType.ReportVarious);

                    sb.Append(",");
                    if (entry.IsPaid == 1)
                    {
                        if (entry.Amount > 0)
                            sb.Append(Helper.FormatDate((DateTime)entry.PayDate));
                        else
                            sb.Append(Resources.Report.NA);
                    }
                    else
                    {
                        sb.Append("");
                    }

                    sb.Append(",");

                    if (entry.IsPaid == 0)
                    {
                        sb.Append("");
                    }
                    else
                    {
                        if (entry.Amount > 0)
                            sb.Append(Helper.FormatDate(payDate));
                        else
                            sb.Append(Helper.FormatDate(entry.SubscribeDate));
                    }
                    sb.Append(",");

                    // This row writes its period with a fixed "{0}-month" pattern rather than the
                    // MonthCount resource used by the other rows.
                    if (entry.Amount > 0)
                        sb.Append(String.Format("{0}-month", entry.Period));
                    else
                        sb.Append(Resources.WebText.Days14);
                    sb.Append(",");
                    if (entry.PayDate <= new DateTime(1900, 01, 01))
                    {
                        sb.Append("");
                        sb.Append(",");
                        sb.Append("");
                    }
                    else
                    {
                        DateTime expDate = payDate.AddMonths(entry.Period).AddDays(-1);
                        sb.Append(expDate.ToShortDateString());
                        sb.Append(",");
                        sb.Append(expDate.Subtract(DateTime.Now.Date).Days + 1);
                    }

                    sb.Append(",");
                    sb.Append(entry.Cur);
                    sb.Append(",");
                    if (entry.Amount > 0)
                        sb.Append(Resources.InventoryText.Included);
                    else
                        sb.Append(Resources.Report.NA);

                    sb.Append("\n");

                    if (entry.IsPaid == 1)
                    {
                        if (entry.Amount > 0)
                            sb.Append(Resources.InventoryText.Paid);
                        else
                            sb.Append(Resources.InventoryText.Trial);

                        // Last component row, for the function zone, labelled with the
                        // FunctionsZone text and the function-zone detail string.
                        entry.Type = SubscribeType.FunctionZone;
                        expiredDate = Common.GetExpiredDate(subscribes, entry);

                        if (entry.PayDate <= expiredDate)
                        {
                            payDate = expiredDate.AddDays(1);
                        }
                        else
                        {
                            payDate = entry.PayDate;
                        }
                    }
                    else
                    {
                        sb.Append(Resources.InventoryText.AsAbove);
                    }

                    sb.Append(",");
                    sb.Append(entry.NO);
                    sb.Append(",");
                    if (entry.RefNO == 0)
                    { sb.Append(""); }
                    else
                    {
                        sb.Append(entry.RefNO);
                    }
                    sb.Append(",");
                    sb.Append(entry.SubscribeDate.ToShortDateString());

                    sb.Append(",");
                    sb.Append(Resources.InventoryText.FunctionsZone);
                    sb.Append(",");
                    sb.Append(SubscribeString.FunctionZoneDetail);

                    sb.Append(",");
                    if (entry.IsPaid == 1)
                    {
                        if (entry.Amount > 0)
                            sb.Append(Helper.FormatDate((DateTime)entry.PayDate));
                        else
                            sb.Append(Resources.Report.NA);
                    }
                    else
                    {
                        sb.Append("");
                    }

                    sb.Append(",");

                    if (entry.IsPaid == 0)
                    {
                        sb.Append("");
                    }
                    else
                    {
                        if (entry.Amount > 0)
                            sb.Append(Helper.FormatDate(payDate));
                        else
                            sb.Append(Helper.FormatDate(entry.SubscribeDate));
                    }
                    sb.Append(",");

                    if (entry.Amount > 0)
                        sb.Append(String.Format(Resources.InventoryText.MonthCount, entry.Period));
                    else
                        sb.Append(Resources.WebText.Days14);
                    sb.Append(",");
                    if (entry.PayDate <= new DateTime(1900, 01, 01))
                    {
                        sb.Append("");
                        sb.Append(",");
                        sb.Append("");
                    }
                    else
                    {
                        DateTime expDate = payDate.AddMonths(entry.Period).AddDays(-1);
                        sb.Append(expDate.ToShortDateString());
                        sb.Append(",");
                        sb.Append(expDate.Subtract(DateTime.Now.Date).Days + 1);
                    }

                    sb.Append(",");
                    sb.Append(entry.Cur);
                    sb.Append(",");
                    if (entry.Amount > 0)
                        sb.Append(Resources.InventoryText.Included);
                    else
                        sb.Append(Resources.Report.NA);

                    sb.Append("\n");

                    // Restores ReportAll so that later iterations, their GetExpiredDate calls and
                    // any later use of the entry see the stored type again.
                    entry.Type = SubscribeType.ReportAll;
                }

            }

            // Encoding.UTF8.GetBytes adds no byte-order mark; the bytes are handed to
            // Helper.ExportFile with a CSV content type and the fixed file name.
            Helper.ExportFile(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), "application/CSV", "BillDetailsSummary.csv");
        }
    }
}
