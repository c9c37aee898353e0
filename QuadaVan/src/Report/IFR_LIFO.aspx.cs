/*
 * Fills the page's Model for a flow report on each load. It resolves its services from the shared
 * container and takes the account book from the session. It then stores the system currency,
 * title, company, requested date range, cost rule and the entries GetFlowReport returns for the
 * date, item, category and location filters. No output is written here.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Unity;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Zero.Core.Services;

namespace QuadaVan.Report
{
    public partial class IFR_LIFO : BasePage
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
            // Services are resolved as concrete classes on every load, and they must be set before
            // the account book lookups below use them.
            commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Zero.WebHelper.Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Zero.WebHelper.Helper.getContainer().Resolve<CurrencyService>();
            reportService = Zero.WebHelper.Helper.getContainer().Resolve<ReportService>();
            accountService = Zero.WebHelper.Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Zero.WebHelper.Helper.getContainer().Resolve<SystemProfileService>();

            long accountbook = commonInformation.GetSessionIDAB();
            Model.Cur = currencyService.GetSystemCurrency(accountbook).Cur;
            Model.Title = Resources.Report.IFR_LIFO;
            Model.Company = accountBookService.GetAccountBookByIDAB(accountbook);
            // A missing DateFrom or DateTo becomes DateTime.MinValue or DateTime.MaxValue, so the
            // widest possible range reaches GetFlowReport. Absent item, category and location
            // filters are passed as empty strings.
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            Model.Entries = reportService.GetFlowReport(accountbook,Model.from,Model.To,
                RequestHelper.GetString("InvFrom",""),RequestHelper.GetString("InvTo",""),
                RequestHelper.GetString("category",""),RequestHelper.GetString("location",""));
            // Defaults to "All" when ddlCost is absent; the rule is only stored on Model and is
            // not passed to GetFlowReport.
            Model.CostRule = RequestHelper.GetString("ddlCost", "All");
        }
    }
}
