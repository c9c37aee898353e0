/*
 * Builds an inventory stocktake report as a CSV download from request parameters. Page_Load
 * resolves its services from the container, checks report access and reads the session's account
 * book. It then fills Model with the currency, company, cutoff date, entries and cost rule. From
 * Model and the request it writes header lines, a column heading row, one row per entry and a
 * total row into a StringBuilder, which is encoded as UTF-8 and handed to Helper.ExportFile.
 */
using System;

using System.Linq;
using System.Text;
using System.Web;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

using Unity;

using Zero.Core.Services;

namespace QuadaVan.Report
{
    public class StocktakeReportExport : BasePage
    {
        /// <summary>
        /// These service fields are assigned only in Page_Load, so they stay null until it runs.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        protected StocktakeReportModel Model = new StocktakeReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            //文件名
            string filename = "InventoryStocktakeReport";
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            commonInformation.CheckAccessReport("Various Analysis Reports");
            var idab = commonInformation.GetSessionIDAB();

            Model.Cur = currencyService.GetSystemCurrency(idab).Cur;

            Model.Title = Resources.Report.InvStocktakeRpt;
            Model.Company = accountBookService.GetAccountBookByIDAB(idab);
            // If DateTo is absent the cutoff becomes DateTime.MaxValue, and that same value is
            // printed as the report date below.
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            // Absent item range, category and location filters are passed to the query as empty
            // strings.
            Model.Entries = reportService.GetStocktakeReport(idab, Model.To, RequestHelper.GetString("InvFrom", ""), RequestHelper.GetString("InvTo", ""), RequestHelper.GetString("category", ""), RequestHelper.GetString("location", ""));
            // The cost rule defaults to "WA"; any other value is used verbatim as the column
            // label.
            Model.CostRule = RequestHelper.GetString("ddlCost", "WA");
            if (Model.CostRule == "WA")
                Model.CostName = Resources.Report.WtAvg;
            else
                Model.CostName = Model.CostRule;

            StringBuilder sb = new StringBuilder();
            sb.Append(accountBookService.GetAccountBookByIDAB(idab).Name);
            sb.Append("\n");
            sb.Append("\n");
            sb.Append(Model.Title);
            sb.Append("\n");
            sb.Append("\n");
            sb.Append(Model.To.ToShortDateString());
            sb.Append("\n");

            // When no location is given, the header shows "All" while the query above received an
            // empty string; category behaves the same way.
            sb.AppendFormat(Resources.Report.Location + " : {0} ", RequestHelper.GetString("location", "All"));
            sb.Append("\n");

            sb.AppendFormat(Resources.Report.Category + " : {0} ", RequestHelper.GetString("category", "All"));
            sb.Append("\n");
            sb.Append("\n");

            if (Model.Entries.Count > 0)
            {
                decimal subtotal3 = 0;
                decimal itemCost = 0;
                decimal itemUnitCost = 0;

                // Heading cells that contain line breaks are wrapped in double quotes so each
                // break stays inside its cell; {0} is the cost label and {1} the currency.
                sb.AppendFormat(Resources.Report.ItemCode + "," + Resources.Report.ItemDesc + "," + Resources.Report.InvQties + ",\"{0} " + Resources.Report.Price + " \n {1}\",\"{0} " + Resources.Report.TotalVal + " \n {1}\",\"" + Resources.Report.ActualQties + "\n" + Resources.Report.PracticalFillIn + "\"", Model.CostName, Model.Cur);
                sb.Append("\n");

                foreach (var v in Model.Entries)
                {
                    // Only "FIFO" and "LIFO" select their own cost; every other rule, including
                    // "WA", falls back to v.Cost.
                    if (Model.CostRule == "FIFO")
                        itemCost = v.CostFIFO;
                    else if (Model.CostRule == "LIFO")
                        itemCost = v.CostLIFO;
                    else
                        itemCost = v.Cost;

                    // Unit cost is total cost divided by quantity, e.g. 150 / 12 = 12.5; a zero
                    // quantity yields 0 instead of throwing on division.
                    if (v.Qty != 0)
                        itemUnitCost = itemCost / v.Qty;
                    else
                        itemUnitCost = 0;


                    // Codes and names pass through CsvField, while numbers are rounded to two
                    // places only for display; the subtotal adds the unrounded cost.
                    sb.AppendFormat("{0},{1},{2},{3},{4}", Helper.CsvField(v.InvNo), Helper.CsvField(v.InvName), Math.Round(v.Qty, 2), Math.Round(itemUnitCost, 2), Math.Round(itemCost, 2));
                    sb.Append("\n");

                    subtotal3 += itemCost;
                }

                // The total row puts its label in the first cell, the cost label in the fourth and
                // the total value in the fifth.
                sb.AppendFormat(Resources.Report.TotalValofAInv + " ({0}):,,,({1}),\"{2}\",", Model.Cur, Model.CostName, Math.Round(subtotal3, 2));
            }

            // With no entries, the file holds only the header lines.
            Helper.ExportFile(Encoding.UTF8.GetBytes(sb.ToString()), "application/CSV", filename + ".csv");
        }
    }
}
