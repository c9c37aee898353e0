/*
 * Builds an inventory flow report for one cost rule when the page loads. Page_Load resolves its
 * services from the container, checks report access, reads the cost rule and filters from the
 * request, and fills Model with currency, title, company and report entries.
 */
using System;
using System.Linq;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Text;
using System.Data;

using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

using Zero.Core;
using Zero.Core.Services;
using Unity;

namespace QuadaVan.Report
{
    public partial class FlowReportOneCost : BasePage
    {
        /// <summary>
        /// Created with the page and filled only in Page_Load.
        /// </summary>
        protected FlowReportModel Model = new FlowReportModel();
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            commonInformation.CheckAccessReport("Various Analysis Reports");
            long IDAB = commonInformation.GetSessionIDAB();

            // Defaults to "WA", which is shown as the localized weighted-average name; any other
            // rule is shown as its raw code.
            Model.CostRule = RequestHelper.GetString("ddlCost", "WA");
            if (Model.CostRule == "WA")
            { Model.CostName = Resources.Report.WtAvg; }
            else
            { Model.CostName = Model.CostRule; }

            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            // Uses the raw code, not CostName, so a "WA" request puts "WA" in the title.
            Model.Title = String.Format(Resources.Report.InvFlowRptWith, Model.CostRule);
            Model.Company = accountBookService.GetAccountBookByIDAB(IDAB);
            // Missing dates fall back to MinValue and MaxValue, so the period is open on that
            // side.
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);

            // Filters absent from the request are passed as empty strings.
            Model.Entries = reportService.GetFlowReport(IDAB, Model.from, Model.To,
                                                        RequestHelper.GetString("InvFrom", ""), RequestHelper.GetString("InvTo", ""),
                                                        RequestHelper.GetString("category", ""), RequestHelper.GetString("location", ""));

        }



    }
}
