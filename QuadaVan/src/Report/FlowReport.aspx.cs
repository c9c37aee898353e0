/*
 * Builds an inventory flow report for the company account book held in the session. On page load
 * it resolves its services from the shared container and runs the report access check. It then
 * fills the view model with the system currency, the account book, and the date range and filters
 * taken from the request. The entries themselves come from the report service.
 */
using System;
using Unity;
using Zero.Core.Services;

namespace QuadaVan.Report
{
    public class FlowReport : Zero.WebHelper.BasePage
    {
        protected Zero.WebHelper.ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected void Page_Load(object sender, EventArgs e)
        {
            // These fields are set only here, so they stay null until Page_Load runs.
            commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();
            accountBookService = Zero.WebHelper.Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Zero.WebHelper.Helper.getContainer().Resolve<CurrencyService>();
            reportService = Zero.WebHelper.Helper.getContainer().Resolve<ReportService>();
            accountService = Zero.WebHelper.Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Zero.WebHelper.Helper.getContainer().Resolve<SystemProfileService>();
            // The access check runs before any session or report data is read.
            commonInformation.CheckAccessReport("Various Analysis Reports");
            long companyID = commonInformation.GetSessionIDAB();

            Model.Cur = currencyService.GetSystemCurrency(companyID).Cur;
            Model.Title = Resources.Report.InvFlowRpt;
            Model.Company = accountBookService.GetAccountBookByIDAB(companyID);
            // A missing date falls back to DateTime.MinValue or MaxValue, which leaves that side
            // of the range open.
            Model.from = Zero.WebHelper.RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = Zero.WebHelper.RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            // Missing item, category or location filters reach the report service as empty
            // strings.
            Model.Entries = reportService.GetFlowReport(companyID, Model.from, Model.To,
                Zero.WebHelper.RequestHelper.GetString("InvFrom", ""), Zero.WebHelper.RequestHelper.GetString("InvTo", ""),
                Zero.WebHelper.RequestHelper.GetString("category", ""), Zero.WebHelper.RequestHelper.GetString("location", ""));
            // The cost rule is not passed to GetFlowReport; it is only stored on the model,
            // defaulting to "All".
            Model.CostRule = Zero.WebHelper.RequestHelper.GetString("ddlCost", "All");
        }
        /// <summary>
        /// Created at declaration, so Model already exists when Page_Load sets its properties.
        /// </summary>
        protected Zero.WebHelper.ViewModels.FlowReportModel Model = new Zero.WebHelper.ViewModels.FlowReportModel();
    }
}
