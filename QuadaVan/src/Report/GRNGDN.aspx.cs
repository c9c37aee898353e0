/*
 * Builds the model for a flow report page: it resolves its services from the container, checks
 * report access, and then fills the model. The session's account book supplies the currency and
 * company. Entries are filtered by query-string dates, invoice range, category and location, and
 * the markup renders the result.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web;

using Unity;
using Zero.Core.Services;
using Zero.WebHelper; 

namespace QuadaVan.Report
{
    public class GRNGDN : Zero.WebHelper.BasePage
    {
        /// <summary>
        /// Filled in Page_Load and read by the markup, which is why it is protected rather than
        /// private.
        /// </summary>
        protected Zero.WebHelper.ViewModels.FlowReportModel Model = new Zero.WebHelper.ViewModels.FlowReportModel();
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

            // Runs before the account book is read, so report data is loaded only after this call
            // returns.
            commonInformation.CheckAccessReport("Various Analysis Reports");
            Int64 idAB = commonInformation.GetSessionIDAB();
            Model.Cur = currencyService.GetSystemCurrency(idAB).Cur;
            Model.Title = Resources.Report.GRNGDN;
            Model.Company = accountBookService.GetAccountBookByIDAB(idAB);

            // Missing dates fall back to the widest possible range, so with neither given the
            // report covers all dates.
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            // The model's dates are passed instead of the raw query string, so those fallbacks
            // reach the query too.
            Model.Entries = reportService.GetFlowReport(idAB, Model.from, Model.To, RequestHelper.GetString("InvFrom", ""), RequestHelper.GetString("InvTo", ""), RequestHelper.GetString("category", ""), RequestHelper.GetString("location", ""));
            Model.CostRule = RequestHelper.GetString("ddlCost", "All");

        }
    }
}
