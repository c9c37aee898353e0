/*
 * Exports the current account book's subscription records as a downloadable CSV of additional
 * users, optionally limited by the "from" and "to" query dates. Records are sorted with paid
 * entries first, then by pay date and number. The loop writes one row per record and carries state
 * between rows: the last paid row's pay date feeds the start and expiry columns, and the last
 * unpaid number decides the status label. The finished text is encoded as UTF-8 and sent as a file
 * named AdditionalUsersSummary.csv.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Resources;
using Zero.Core.Services;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Sub {
    /// <summary>
    /// Export user information
    /// </summary>
    public class ExportUser : BasePage {
        protected void Page_Load(object sender, EventArgs e) {
            var provider = Helper.getContainer().Resolve<CommonInformation>();
            var subservice = Helper.getContainer().Resolve<ISubscribeService>();

            var idab = provider.GetSessionIDAB();
            // A missing date parameter falls back to MinValue or MaxValue, so the range is then
            // open on that side.
            var users = subservice.GetUser(idab,
                RequestHelper.GetDateTime("from", DateTime.MinValue),
                RequestHelper.GetDateTime("to", DateTime.MaxValue)).OrderByDescending(c => c.IsPaid).
                ThenBy(c => c.PayDate).ThenBy(c => c.NO).ToList();

            var expfile = new StringBuilder();
            expfile.Append(JQuery.TitleAdditionalUsersSummary);
            expfile.Append("\n");
            expfile.Append("\n");

            // The leading comma leaves the first header cell blank over the status column, giving
            // twelve columns to match each data row.
            expfile.Append(", " + JQuery.No + ", " + JQuery.RenewUse +
                                                "," + JQuery.SubscriptionDate +
                                                ", " + JQuery.NoOfAdditionalUsers +
                                                "," + JQuery.PayDate +
                                                "," + JQuery.StartFrom +
                                                ", " + JQuery.Period +
                                                ", " + JQuery.ExpiredOn +
                                                 ", " + JQuery.TimeRemainingDays +
                                                 ", " + JQuery.Currency +
                                                ", " + JQuery.Cost +
                                                "\n");

            // The start value matches the cutoff tested below; the variable is updated only by
            // paid rows and is read by the rows after them.
            DateTime payDate = new DateTime(1900, 1, 1);
            int lastno = 0;
            foreach (Subscribe entry in users) {
                if (entry.IsPaid == 1) {
                    expfile.Append(InventoryText.Paid);
                    payDate = entry.PayDate;
                } else {
                    // lastno changes only on unpaid rows, so a run of consecutive unpaid rows with
                    // the same NO prints the Subscribe label once and the "as above" label after
                    // that.
                    if (lastno == entry.NO) {
                        expfile.Append(InventoryText.AsAbove);
                    } else {
                        expfile.Append(InventoryText.Subscribe);
                    }
                    lastno = entry.NO;
                }
                expfile.Append(",");
                expfile.Append(entry.NO);
                expfile.Append(",");
                // A row with no positive RefNO is an original subscription; it is marked Renewed
                // when any row in the list has a RefNO equal to its NO.
                if (entry.RefNO <= 0) {
                    var s = users.Where(c => c.RefNO == entry.NO);
                    if (s != null && s.Count() > 0) {
                        expfile.Append(JQuery.Renewed);
                    }
                    else {
                        expfile.Append("");
                    }
                }
                else {
                    expfile.Append(entry.RefNO);
                }
                expfile.Append(",");
                expfile.Append(entry.SubscribeDate.ToShortDateString());
                expfile.Append(",");
                expfile.Append(entry.UserAccount);
                expfile.Append(",");
                if (entry.IsPaid == 0) {
                    expfile.Append("");
                } else {
                    expfile.Append(Helper.FormatDate(entry.PayDate));
                }
                expfile.Append(",");
                if (entry.IsPaid == 0) {
                    expfile.Append("");
                } else {
                    // For a paid row, payDate was just set to its own PayDate at the top of the
                    // loop.
                    expfile.Append(payDate.ToShortDateString());
                }
                expfile.Append(",");
                expfile.Append(String.Format(InventoryText.MonthCount, entry.Period));
                expfile.Append(",");
                // A pay date at or before the cutoff leaves both the expiry and remaining-days
                // cells empty.
                if (entry.PayDate <= new DateTime(1900, 1, 1)) {
                    expfile.Append("");
                    expfile.Append(",");
                    expfile.Append("");
                }
                else {
                    // Expiry is the day before the period ends; for example, a pay date on the
                    // 15th with Period 3 gives the 14th, three months later. Unpaid rows use the
                    // pay date of the last paid row above them.
                    var day = payDate.AddMonths(entry.Period).AddDays(-1);
                    expfile.Append(Helper.FormatDate(day));
                    expfile.Append(",");
                    // Counts days including today, so an expiry of tomorrow gives 2, and a past
                    // expiry gives zero or less.
                    expfile.Append(day.Subtract(DateTime.Now.Date).Days + 1);
                }
                expfile.Append(",");
                expfile.Append(entry.Cur);
                expfile.Append(",");
                // A UserAccount of zero is treated as one user; for example, Amount 5, Period 12
                // and UserAccount 3 give 180.
                if (entry.UserAccount == 0) {
                    expfile.Append(Math.Round(entry.Amount * entry.Period, 2));
                } else {
                    expfile.Append(Math.Round(entry.Amount * entry.Period * entry.UserAccount, 2));
                }
                expfile.Append("\n");
            }
            Helper.ExportFile(Encoding.UTF8.GetBytes(expfile.ToString()), "application/CSV",
                "AdditionalUsersSummary.csv");
        }
    }
}
