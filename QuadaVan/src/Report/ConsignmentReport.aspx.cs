/*
 * Builds the consignment report model for the current session's account book from request filters.
 * The consignType parameter picks the view: "in" keeps purchase and payment rows and adds negated
 * purchase flow rows from listed locations, while "out" negates invoice and receipt rows and adds
 * consign-out invoices and receipt flow rows. Any other value keeps the unfiltered consignment
 * entries under the general title.
 */
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace QuadaVan.Report
{
    public partial class ConsignmentReport : BasePage
    {
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected Zero.WebHelper.ViewModels.FlowReportModel Model = new Zero.WebHelper.ViewModels.FlowReportModel();
        /// <summary>
        /// Holds the bill ID of each purchase flow row appended in the "in" branch.
        /// </summary>
        protected ArrayList conToPurs = new ArrayList();
        /// <summary>
        /// Holds the bill ID of each consign-out invoice appended in the "out" branch.
        /// </summary>
        protected List<long> idFromSales = new List<long>();
        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            // Defaults to "in" when the request gives no consignType.
            var type = RequestHelper.GetString("consignType", "in");
            var IDAB = commonInformation.GetSessionIDAB();
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            Model.Title = WebText.ConsignmentReport;
            Model.Company = accountBookService.GetAccountBookByIDAB(IDAB);
            // Missing date bounds fall back to DateTime.MinValue and DateTime.MaxValue, so the
            // report is not limited on that side.
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            Model.Entries = reportService.GetConsignmentReport(IDAB, Model.from, Model.To, RequestHelper.GetString("InvFrom", ""), RequestHelper.GetString("InvTo", ""), RequestHelper.GetString("category", ""), RequestHelper.GetString("location", ""));
            var entites = new Entities();
            // Names of this account book's locations whose FIsConsignment flag is 0; both branches
            // test flow rows against this list by location name.
            var consignments = (entites.TLocation.Where(c => (c.FIDAB == IDAB) && (c.FIsConsignment == 0)).Select(c => c.FName)).ToList();
            // Fetched with the same filters as the consignment entries, so the rows added below
            // cover the same dates, items, category and location.
            var flowreport = reportService.GetFlowReport(IDAB, Model.from, Model.To, RequestHelper.GetString("InvFrom", ""), RequestHelper.GetString("InvTo", ""), RequestHelper.GetString("category", ""), RequestHelper.GetString("location", ""));
            if (type == "in")
            {
                Model.Title = WebText.ConsignmentInSummary;
                @Model.Entries = Model.Entries.Where(c => c.BillType == "pur" || c.BillType == "pay").ToList();
                //From consignin to reclaimed purcahse 
                var entities = new Entities();
                // Only purchase-settled flow rows can be added in the "in" view.
                flowreport = flowreport.Where(c => c.SettleType == BusinessType.Purchase).ToList();
                foreach (var flow in flowreport)
                {
                    var entry = flow;
                    // A row at a listed location is added with its sign flipped, e.g. Qty 5 and
                    // Amount 100 become -5 and -100.
                    if (consignments.Contains(entry.Location))
                    {
                        entry.Qty = entry.Qty * -1;
                        entry.Amount = entry.Amount * -1;
                        Model.Entries.Add(entry);
                        conToPurs.Add(entry.BillID);
                    }
                }
            }
            else if (type == "out")
            {
                // Keeps only receipt rows from the flow report for the "out" view.
                flowreport = flowreport.Where(c => c.BillType == BusinessType.Receipt).ToList();
                foreach (var flow in flowreport)
                {
                    var entry = flow;
                    // Receipt flow rows are set to bill type "sr" before any are added below.
                    entry.BillType = "sr";
                }
                Model.Title = WebText.ConsignmentOutSummary;
                Model.Entries = Model.Entries.Where(c => c.BillType == "inv" || c.BillType == "recpt").ToList();
                // Flips the sign of each kept invoice and receipt entry's quantity and amount.
                Model.Entries.ForEach(c =>
                {
                    var entry = c;
                    entry.Qty = entry.Qty * -1;
                    entry.Amount = entry.Amount * -1;
                });
                // A second flow query with the same filters, narrowed to invoices whose location
                // name contains the ConsignOut constant.
                var consignOuts = reportService.GetFlowReport(IDAB, Model.from, Model.To, RequestHelper.GetString("InvFrom", ""), RequestHelper.GetString("InvTo", ""), RequestHelper.GetString("category", ""), RequestHelper.GetString("location", ""));
                consignOuts =
                    consignOuts.Where(
                        c => c.BillType == "inv" && c.Location.Contains(CommonConstString.ConsignOut)).ToList();
                foreach (var flow in consignOuts)
                {
                    var entry = flow;
                    idFromSales.Add(entry.BillID);
                    Model.Entries.Add(entry);
                }
                foreach (var flow in flowreport)
                {
                    var entry = flow;
                    // Unlike the "in" branch, receipt rows are added only when their location is
                    // not in the list.
                    if (!consignments.Contains(entry.Location))
                    {
                        Model.Entries.Add(entry);
                    }
                }
            }
            // Defaults to "All" when ddlCost is not in the request.
            Model.CostRule = RequestHelper.GetString("ddlCost", "All");
        }
    }
}
