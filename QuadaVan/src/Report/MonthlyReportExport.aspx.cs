/*
 * Builds a customer's monthly statement as CSV text and sends it as a download. Page_Load resolves
 * the services, checks report access, then fills MonthlyReportModel from request values: the
 * customer (IDBE), the as-at date, the overdue days and the display currency. The text has a
 * header block with company and customer details, one row per entry with amounts converted to that
 * currency, an outstanding total, and an aging table. The aging table splits each balance by days
 * past its due date. Everything goes into one StringBuilder and is passed to Helper.ExportFile as
 * UTF-8 bytes.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Services;
using System.Data.SqlClient;
using System.Text;
using Unity;

namespace QuadaVan.Report
{
    public partial class MonthlyReportExport : BasePage
    {
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService; 
        protected Zero.Core.Services.ICurrencyService currencyService;
        protected Zero.Core.Services.IReportService reportService;
        protected Zero.Core.Services.IAccountService accountService;
        protected Zero.Core.Services.ISystemProfileService systemProfileService;
        protected Zero.Core.Services.IBusinessEntityService businessEntityService;
        /// <summary>
        /// Holds the values gathered in Page_Load that the CSV text is built from.
        /// </summary>
        protected Zero.WebHelper.ViewModels.MonthlyReportModel Model = new Zero.WebHelper.ViewModels.MonthlyReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            businessEntityService = Helper.getContainer().Resolve<BusinessEntityService>();
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            // The access check runs before any account book, currency or report data is read.
            commonInformation.CheckAccessReport("Sales Analysis Reports");
            var IDAB = commonInformation.GetSessionIDAB();
            // A missing IDBE reads as 0 and is passed on unchanged to the business entity and
            // report lookups.
            var IDBE = RequestHelper.GetLong("IDBE", 0);

            Model.Title = Resources.Report.MonthlyStatement;
            Model.BEName = Resources.Report.Customer;
            Model.BillName = Resources.Report.Invoice;

            Model.Company = accountBookService.GetAccountBookByIDAB(IDAB);

            Model.BETo = RequestHelper.GetString("BEToText", "All");
            // Without a Date value the as-at date is DateTime.MaxValue, which also becomes the
            // aging reference below.
            Model.To = RequestHelper.GetDateTime("Date", DateTime.MaxValue);

            Model.Cur = RequestHelper.GetString("cur", "");
            // Rate stays 1 unless the chosen currency exists for this book with a nonzero rate, so
            // the later divisions never divide by zero. Amounts are divided by it, e.g. 780 at
            // rate 7.8 becomes 100.00.
            Model.Rate = 1;
            var cur = currencyService.GetCurrencies(IDAB).Where(c => c.Cur == Model.Cur).FirstOrDefault();
            if (cur != null && cur.Rate != 0)
            {
                Model.Rate = cur.Rate;
            }

            Model.BE = businessEntityService.GetBusinessEntity(IDAB, IDBE);

            Model.OverDays = RequestHelper.GetInt("overDays", 0);

            Model.Entries = reportService.GetMonthlyReport(IDAB, Model.To, IDBE, Model.OverDays);

            var sb = new StringBuilder();

            sb.Append(accountBookService.GetAccountBookByIDAB(IDAB).Name);                
            sb.Append("\n");
            sb.Append("\n");
            sb.Append(Model.Title);
            sb.Append("\n");
            sb.Append("\n");
            sb.Append("\n");
            // Each label ends in a comma so its value lands in the second column. Name and address
            // go through CsvField because they may hold commas; code, contact, phone and fax are
            // appended as they are.
            sb.Append(Resources.Report.To + ",");//"To:");
            sb.Append(Helper.CsvField(Model.BE.Name));
            sb.Append("\n");
            sb.Append(Resources.Report.Address + ",");//"Address:");
            sb.Append(Helper.CsvField(Model.BE.CorrAddress));
            sb.Append("\n");
            sb.Append(Resources.Report.ACCode + ",");//"A/C Code:");
            sb.Append(Model.BE.NO);
            sb.Append("\n");
            sb.Append(Resources.Report.Attn + ",");//"Attn:");
            sb.Append(Model.BE.Contact);
            sb.Append("\n");
            sb.Append(Resources.Report.Tel + ",");//"Tel.:");
            sb.Append(Model.BE.Tel);
            sb.Append("\n");
            sb.Append(Resources.Report.Fax + ",");//"Fax:");
            sb.Append(Model.BE.Fax);
            sb.Append("\n");
            sb.Append("\n");
            sb.Append("\n");

            sb.AppendFormat(" " + Resources.Report.MonthlyStateAsat + " {0}\n", Model.To.ToShortDateString());//The Statement of Account is Overdue as of
            sb.Append(" " + Resources.Report.DueDate + " : ");
            // OverDays 0 prints the overall label; any other value fills the OverDays text, and
            // the same number was passed to GetMonthlyReport.
            if (Model.OverDays ==0) sb.Append(Resources.Report.Overall); else sb.Append( string.Format(Resources.Report.OverDays, Model.OverDays));
            sb.Append("\n");

            // With no entries the statement stops after the header block, and no columns, total or
            // aging table are written.
            if (Model.Entries.Count > 0)
            {
                var amountNA = 0.00M;
                var amount30 = 0.00M;
                var amount60 = 0.00M;
                var amount90 = 0.00M;
                var amount120 = 0.00M;
                var amount150 = 0.00M;
                var amount180 = 0.00M;
                var amount270 = 0.00M;
                var amount360 = 0.00M;
                var amountMore = 0.00M;
                var amountTotal = 0.00M;
                var amount = 0.00M;
                var diffDay = 0;
                // Aging is measured against the date part of To, so a time of day in the request
                // does not shift bucket boundaries.
                var mDate = Model.To.Date;

                // Quoted header cells with an embedded newline show two lines in one cell, e.g.
                // the Amount label over the currency in brackets. The leading comma leaves the
                // first column empty, matching the data rows.
                sb.AppendFormat(",{0},{1},\"{2}\n{3}\",\"{4}\n{5}\",\"{6}\n{7}\",{8},{9},\"{10}\n({11})\",\"{12}\n({13})\",\"{14}\n({15})\"\n"
                            , Resources.Report.InvDate,
                            Resources.Report.DueDate,
                            Resources.Report.Invoice,
                            Resources.Report.No,
                            Resources.Report.CustPO,
                            Resources.Report.No,
                            Resources.Report.DeliveryNote,
                            Resources.Report.No,
                            Resources.Report.Salesmen,
                            Resources.Report.Description,
                            Resources.Report.Amount,
                            Model.Cur,
                            Resources.Report.Paid,
                            Model.Cur,
                            Resources.Report.Outstanding,
                            Model.Cur);

                foreach (var entry in Model.Entries)
                {
                    // Each row has ten values after an empty first column, so Outstanding sits in
                    // column eleven. The due date is the entry date plus Credit days, and text
                    // fields pass through CsvField.
                    sb.AppendFormat(",{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}\n"
                                ,entry.Date.ToShortDateString(),
                                entry.Date.AddDays(entry.Credit).ToShortDateString(),
                                Helper.CsvField(entry.BillNO),
                                Helper.CsvField(entry.CustomerPONO),
                                Helper.CsvField(entry.DeliveryNoteNO),
                                Helper.CsvField(entry.Salesman),
                                Helper.CsvField(entry.Desc),
                                Math.Round(entry.Amount / Model.Rate,2),
                                Math.Round(entry.PayAmount / Model.Rate,2),
                                Math.Round((entry.Amount - entry.PayAmount) / Model.Rate,2));
                    // Days past due is the as-at date minus the due date. E.g. an invoice dated 10
                    // days before the as-at date with 30 days credit gives -20 and counts as not
                    // yet due. One due 45 days before the as-at date gives 45 and goes to the
                    // 31-60 bucket.
                    diffDay = mDate.Subtract(entry.Date.AddDays(entry.Credit)).Days;
                    // The balance is rounded before it is added, so the total equals the sum of
                    // the printed Outstanding cells.
                    amount = Math.Round((entry.Amount - entry.PayAmount) / Model.Rate, 2);
                    amountTotal += amount;
                    // Each bucket includes its upper bound: exactly 30 days falls in 1-30, 31
                    // starts 31-60, and anything beyond 360 falls into the over-one-year bucket.
                    if (diffDay <= 0)
                    {
                        amountNA += amount;
                    }
                    else if (0 < diffDay && diffDay <= 30)
                    {
                        amount30 += amount;
                    }
                    else if (30 < diffDay && diffDay <= 60)
                    {
                        amount60 += amount;
                    }
                    else if (60 < diffDay && diffDay <= 90)
                    {
                        amount90 += amount;
                    }
                    else if (90 < diffDay && diffDay <= 120)
                    {
                        amount120 += amount;
                    }
                    else if (120 < diffDay && diffDay <= 150)
                    {
                        amount150 += amount;
                    }
                    else if (150 < diffDay && diffDay <= 180)
                    {
                        amount180 += amount;
                    }
                    else if (180 < diffDay && diffDay <= 270)
                    {
                        amount270 += amount;
                    }
                    else if (270 < diffDay && diffDay <= 360)
                    {
                        amount360 += amount;
                    }
                    else if (360 < diffDay)
                    {
                        amountMore += amount;
                    }
                }

                // Ten commas after the label put the total in column eleven, under the Outstanding
                // column of the entry rows.
                sb.AppendFormat(Resources.Report.OutstandingTotal + ":,,,,,,,,,,{0}", Math.Round(amountTotal,2));//Outstanding Total
                sb.Append("\n");
                sb.Append("\n");
                sb.Append(Resources.Report.DueDateOSDetails + "\n");//Due Date Outstanding Details

                // The two header rows stack over eleven columns: an empty cell sits above Now,
                // Within above each of the eight day ranges, Over above one year, and Total above
                // the bracketed currency.
                sb.Append(",");
                sb.Append(Resources.Report.Within);//Within
                sb.Append(",");
                sb.Append(Resources.Report.Within);//Within
                sb.Append(",");
                sb.Append(Resources.Report.Within);//Within
                sb.Append(",");
                sb.Append(Resources.Report.Within);//Within
                sb.Append(",");
                sb.Append(Resources.Report.Within);//Within
                sb.Append(",");
                sb.Append(Resources.Report.Within);//Within
                sb.Append(",");
                sb.Append(Resources.Report.Within);//Within
                sb.Append(",");
                sb.Append(Resources.Report.Within);//Within
                sb.Append(",");
                sb.Append(Resources.Report.Over);//Over
                sb.Append(",");
                sb.Append(Resources.Report.Total);//Total
                sb.Append("\n");
                sb.Append(Resources.Report.Now);//Now
                sb.Append(",");
                sb.Append(Resources.Report.Days1_30);//1-30 Days
                sb.Append(",");
                sb.Append(Resources.Report.Days31_60);//31-60 Days
                sb.Append(",");
                sb.Append(Resources.Report.Days61_90);//61-90 Days
                sb.Append(",");
                sb.Append(Resources.Report.Days91_120);//91-120 Days
                sb.Append(",");
                sb.Append(Resources.Report.Days121_150);//121-150 Days
                sb.Append(",");
                sb.Append(Resources.Report.Days151_180);//151-180 Days
                sb.Append(",");
                sb.Append(Resources.Report.Days181_270);//181-270 Days
                sb.Append(",");
                sb.Append(Resources.Report.Days271_360);//271-360 Days
                sb.Append(",");
                sb.Append(Resources.Report.Year_1);//1 Year
                sb.AppendFormat(",({0})\n", Model.Cur);

                // Each value lines up under its header column. A bucket that sums to exactly zero
                // prints the NA label instead of 0, including one where positive and negative
                // balances cancel out.
                if (amountNA == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amountNA, 2)); sb.Append(",");
                if (amount30 == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amount30,2)); sb.Append(",");
                if (amount60 == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amount60,2)); sb.Append(",");
                if (amount90 == 0)  sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amount90,2)); sb.Append(",");
                if (amount120 == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amount120,2)); sb.Append(",");
                if (amount150 == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amount150,2)); sb.Append(",");
                if (amount180 == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amount180,2)); sb.Append(",");
                if (amount270 == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amount270,2)); sb.Append(",");
                if (amount360 == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amount360,2)); sb.Append(",");
                if (amountMore == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amountMore,2)); sb.Append(",");
                // The total cell has no trailing comma, which ends the row at eleven columns.
                if (amountTotal == 0) sb.Append(Resources.Report.NA); else sb.Append(Math.Round(amountTotal,2));

            }

            // The whole statement is encoded once and handed to ExportFile with the CSV content
            // type and a fixed download name.
            Helper.ExportFile(Encoding.UTF8.GetBytes(sb.ToString()), "application/CSV", "Monthly Statement.csv");
        }
    }
}
