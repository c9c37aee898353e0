/*
 * Builds an aging report as CSV text and sends it as a download. The report covers sales,
 * purchases or expenses, chosen by the "type" query value. The type sets the titles and column
 * labels, the report category passed to the access check, and the download name. Entries from the
 * report service are grouped by business entity, with a subtotal after each group and a grand
 * total at the end. Each entry's amount goes into the Outstanding column and into exactly one
 * aging bucket, chosen by its RemainDay value.
 */
#region

using System;
using System.Data;
using System.Linq;
using System.Text;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

#endregion

namespace QuadaVan.Report
{
    public class AgingReportExport : Zero.WebHelper.BasePage
    {
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        protected FlowReportModel Model = new FlowReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Resolves the concrete service classes from the shared container on each page load;
            // these fields are only used within this request.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            AgingReportModel model = new AgingReportModel();
            // The type value decides which of the three branches below sets the labels, report
            // name and access category.
            string type = RequestHelper.GetString("type", "");
            string fileName = "";

            var reportName = "";
            if (type == BusinessType.Invoice)
            {
                fileName = "-SalesAgingReport-";
                model.Title = Resources.Report.SalesAgingR;
                model.BEName = Resources.Report.Customer;
                model.BillName = Resources.Report.Invoice;
                reportName = "SalesAgingReport";
                // Each branch passes its own report category name here, so sales, purchases and
                // expenses are checked against different categories.
                commonInformation.CheckAccessReport("Sales Analysis Reports");
            }
            else if (type == BusinessType.Purchase)
            {
                fileName = "-PurchasesAgingReport-";
                model.Title = Resources.Report.PurAgingR;
                model.BEName = Resources.Report.Supplier;
                model.BillName = Resources.Report.Purchases;
                reportName = "PurchasesAgingReport";
                commonInformation.CheckAccessReport("Purchases Analysis Reports");
            }
            else if (type == BusinessType.Expenses)
            {
                fileName = "-ExpensesAgingReport-";
                model.Title = Resources.Report.ExpAgingR;
                model.BEName = Resources.Report.Vendor;
                model.BillName = Resources.Report.Expenses;
                reportName = "ExpensesAgingReport";
                commonInformation.CheckAccessReport("Various Analysis Reports");
            }

            StringBuilder sb = new StringBuilder();

            // The session account-book id scopes the company details, the system currency and the
            // report entries.
            long accountBookId = commonInformation.GetSessionIDAB();
            model.Company = accountBookService.GetAccountBookByIDAB(accountBookId);
            model.Salesman = RequestHelper.GetString("ManText", "All");
            model.BEFrom = RequestHelper.GetString("BEFromText", "All");
            model.BETo = RequestHelper.GetString("BEToText", "All");
            model.Cur = currencyService.GetSystemCurrency(accountBookId).Cur;
            // With no "Date" parameter, the as-of date is DateTime.MaxValue, and that value is
            // also printed in the "as at" header line.
            model.To = RequestHelper.GetDateTime("Date", DateTime.MaxValue);
            // The filters are the as-of date, a business-entity code range, a salesman id (0 when
            // absent) and a group range; the "...Text" parameters read above are only display
            // labels for the header.
            model.Entries = reportService.GetAgingReport(
                accountBookId, type, model.To,
                RequestHelper.GetString("BEFrom", ""),
                RequestHelper.GetString("BETo", ""),
                RequestHelper.GetLong("Man", 0),
                RequestHelper.GetString("GroupFrom", ""),
                RequestHelper.GetString("GroupTo", ""));

            // The header block holds the account-book name, the title, the as-at date, a salesman
            // line for sales only, the group range and the business-entity range, with blank lines
            // between some of them.
            sb.Append(accountBookService.GetAccountBookByIDAB(accountBookId).Name);
            sb.Append("\n");
            sb.Append("\n");
            sb.Append(model.Title);
            sb.Append("\n");
            sb.Append("\n");
            sb.Append(Resources.Report.ASat + " " + model.To.ToShortDateString());
            sb.Append("\n");
            if (type == BusinessType.Invoice)
            {
                sb.Append(" " + Resources.Report.Salesman + " : " + model.Salesman);
                sb.Append("\n");
            }
            sb.Append(Resources.WebText.Group + ":" + RequestHelper.GetString("GroupFromText", "All") + "-" + RequestHelper.GetString("GroupToText", "All"));
            sb.Append("\n");
            sb.Append(model.BEName + " : " + model.BEFrom + " " + Resources.Report.To + " " + model.BETo);
            sb.Append("\n");

            // With no entries, the file holds only the header block, with no subtotal or total
            // rows.
            if (model.Entries.Count > 0)
            {
                // CALLNOId holds the BEID of the previous entry as a string; a change starts a new
                // group. Entries for one entity must be contiguous, or that entity gets several
                // blocks with separate subtotals.
                String CALLNOId = "";
                decimal SUBTOTAL = 0;
                decimal SUBTOTAL1 = 0;
                decimal SUBTOTAL2M = 0;
                decimal SUBTOTAL3M = 0;
                decimal SUBTOTAL4M = 0;
                decimal SUBTOTAL5M = 0;
                decimal SUBTOTAL6M = 0;
                // The CurTOTAL values are grand totals across all entities and are never reset,
                // unlike the SUBTOTAL values.
                decimal CurTOTAL1 = 0;
                decimal CurTOTAL2 = 0;
                decimal CurTOTAL3 = 0;
                decimal CurTOTAL4 = 0;
                decimal CurTOTAL5 = 0;
                decimal CurTOTAL6 = 0;
                decimal CurTOTAL7 = 0;
                decimal CALL1M = 0;
                decimal CALL1 = 0;
                decimal CALL2M = 0;
                decimal CALL3M = 0;
                decimal CALL4M = 0;
                decimal CALL5M = 0;
                decimal CALL6M = 0;

                foreach (var CALL in model.Entries)
                {
                    // Clearing the bucket values on every row means a row shows its amount in a
                    // single bucket column, with zeros elsewhere.
                    CALL1 = 0;
                    CALL1M = 0;
                    CALL2M = 0;
                    CALL3M = 0;
                    CALL4M = 0;
                    CALL5M = 0;
                    CALL6M = 0;
                    if (CALLNOId != CALL.BEID.ToString())
                    {
                        // The previous group's subtotal is written before the new header; the
                        // empty CALLNOId on the first entry skips this.
                        if (CALLNOId != "")
                        {
                            sb.AppendFormat(",," + Resources.Report.SubTotal + ",{0},{1},{2},{3},{4},{5},{6}",
                                            SUBTOTAL, SUBTOTAL1, SUBTOTAL2M, SUBTOTAL3M, SUBTOTAL4M, SUBTOTAL5M, SUBTOTAL6M);
                            sb.Append("\n");
                            SUBTOTAL = 0;
                            SUBTOTAL1 = 0;
                            SUBTOTAL2M = 0;
                            SUBTOTAL3M = 0;
                            SUBTOTAL4M = 0;
                            SUBTOTAL5M = 0;
                            SUBTOTAL6M = 0;
                        }
                        SUBTOTAL = 0;
                        SUBTOTAL1 = 0;
                        SUBTOTAL2M = 0;
                        SUBTOTAL3M = 0;
                        SUBTOTAL4M = 0;
                        SUBTOTAL5M = 0;
                        SUBTOTAL6M = 0;
                        sb.Append("\n");
                        sb.Append(Resources.Report.Code + " : " + CALL.BENO + " - " + CALL.BEName);
                        sb.Append("\n");
                        // The currency row leaves the first three columns empty and repeats the
                        // currency in all seven amount columns, from Outstanding to Over.
                        sb.AppendFormat(",,,{0},{0},{0},{0},{0},{0},{0}",
                                        model.Cur);
                        sb.Append("\n");
                        // The header row puts the bill name in the first column and "bill name
                        // Date" in the second, then the due date, outstanding, not-due, four
                        // "within" columns and over; the next row puts the day ranges under those
                        // last five columns.
                        sb.AppendFormat("{0},{0} " + Resources.Report.Date + "," + Resources.Report.DueDate + "," + Resources.Report.Outstanding + "," + Resources.Report.NotDue + "," + Resources.Report.Within + "," + Resources.Report.Within + "," + Resources.Report.Within + "," + Resources.Report.Within + "," + Resources.Report.Over,
                                        model.BillName);
                        sb.Append("\n");
                        sb.Append(",,,,," + Resources.Report.Days1_30 + "," + Resources.Report.Days31_60 + "," + Resources.Report.Days61_90 + "," + Resources.Report.Days91_120 + "," + Resources.Report.Days120);
                        sb.Append("\n");
                    }

                    // Outstanding always takes the full amount. The bucket is chosen by RemainDay:
                    // 0 or less goes to not due, then 1–30, 31–60, 61–90, 91–120, and over 120.
                    // For example, RemainDay 45 with amount 200 puts 200 under Outstanding and
                    // under 31–60.
                    CALL1M = CALL.Amount;

                    if (CALL.RemainDay <= 0)
                    {
                        CALL1 = CALL.Amount;
                    }
                    else if (CALL.RemainDay > 0 && CALL.RemainDay <= 30)
                    {
                        CALL2M = CALL.Amount;
                    }
                    else if (CALL.RemainDay > 30 && CALL.RemainDay <= 60)
                    {
                        CALL3M = CALL.Amount;
                    }
                    else if (CALL.RemainDay > 60 && CALL.RemainDay <= 90)
                    {
                        CALL4M = CALL.Amount;
                    }
                    else if (CALL.RemainDay > 90 && CALL.RemainDay <= 120)
                    {
                        CALL5M = CALL.Amount;
                    }
                    else if (CALL.RemainDay > 120)
                    {
                        CALL6M = CALL.Amount;
                    }
                    // Each row has ten columns: the bill number followed by a space, the date, the
                    // due date as formatted by Helper.FormatDate, outstanding, then the six bucket
                    // values.
                    sb.AppendFormat("{0} ,{1},{2}" + ",{3}"
                                    + ",{4}" + ",{5}" + ",{6},{7},{8},{9}",
                                    CALL.BillNO, CALL.Date.ToShortDateString(),
                                    Helper.FormatDate(CALL.DueDate), CALL1M, CALL1
                                    , CALL2M, CALL3M, CALL4M, CALL5M, CALL6M);

                    sb.Append("\n");

                    // Subtotals and grand totals grow from the same row values, so each subtotal
                    // row and the total row add up across buckets to their Outstanding value.
                    SUBTOTAL += CALL1M;
                    SUBTOTAL1 += CALL1;
                    SUBTOTAL2M += CALL2M;
                    SUBTOTAL3M += CALL3M;
                    SUBTOTAL4M += CALL4M;
                    SUBTOTAL5M += CALL5M;
                    SUBTOTAL6M += CALL6M;
                    CurTOTAL1 += CALL1M;
                    CurTOTAL2 += CALL1;
                    CurTOTAL3 += CALL2M;
                    CurTOTAL4 += CALL3M;
                    CurTOTAL5 += CALL4M;
                    CurTOTAL6 += CALL5M;
                    CurTOTAL7 += CALL6M;
                    // The current BEID is stored after the row is written, so the next entry is
                    // compared against this one.
                    CALLNOId = CALL.BEID.ToString();
                }

                // Inside the loop, a subtotal is written only when the entity changes, so the last
                // group's subtotal is written here; the total row that follows has no trailing
                // newline.
                sb.AppendFormat(",," + Resources.Report.SubTotal + ",{0},{1},{2},{3},{4},{5},{6}",
                                SUBTOTAL, SUBTOTAL1, SUBTOTAL2M, SUBTOTAL3M, SUBTOTAL4M, SUBTOTAL5M, SUBTOTAL6M);
                sb.Append("\n");
                sb.AppendFormat(",," + Resources.Report.Total + ",{0},{1},{2},{3},{4},{5},{6}",
                                CurTOTAL1, CurTOTAL2, CurTOTAL3, CurTOTAL4, CurTOTAL5, CurTOTAL6, CurTOTAL7);
            }
            // Encoding.UTF8.GetBytes adds no byte-order mark, so the file starts directly with the
            // account-book name.
            Helper.ExportFile(Encoding.UTF8.GetBytes(sb.ToString()), "application/CSV", reportName + ".csv");
        }
    }
}
