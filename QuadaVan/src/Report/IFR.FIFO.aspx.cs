/*
 * Prepares the data for an inventory flow report page. On load it resolves its services from the
 * container and reads the account book ID from the session. It then fills Model with the currency,
 * title, company, date range, report entries and cost rule taken from the query string. Model is
 * protected so a page that derives from this class can read it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Unity;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    public class IFR_FIFO : BasePage
    {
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

            // The session's account book ID scopes the currency, the company and the report
            // entries to the same book.
            long IDAB = commonInformation.GetSessionIDAB();
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            Model.Title = Resources.Report.IFR_FIFO;

            Model.Company = accountBookService.GetAccountBookByIDAB(IDAB);

            // Missing dates fall back to DateTime.MinValue and DateTime.MaxValue, which leaves
            // that end of the range open.
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);

            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);

            // An empty string is passed for each missing filter: the inventory range bounds, the
            // category and the location.
            Model.Entries = reportService.GetFlowReport(
                                                        IDAB, Model.from, Model.To,
                                                        RequestHelper.GetString("InvFrom", ""),
                                                        RequestHelper.GetString("InvTo", ""),
                                                        RequestHelper.GetString("category", ""),
                                                        RequestHelper.GetString("location", "")
                                                        );

            // Falls back to "All" when the query string has no ddlCost value.
            Model.CostRule = RequestHelper.GetString("ddlCost", "All");
        }       
    }
}
