/*
 * Fills the inventory flow report model for the account book in the current session. It resolves
 * its services, reads the system currency and company record, then loads entries from
 * reportService.GetFlowReport. The entries are filtered by the requested date range, item range,
 * category and location.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using Zero.Core.Services;
using Unity;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    public partial class ILR : BasePage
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

            long idab = commonInformation.GetSessionIDAB();
            Model.Cur = currencyService.GetSystemCurrency(idab).Cur;

            Model.Title = Resources.Report.ILR;
            Model.Company = accountBookService.GetAccountBookByIDAB(idab);
            // Missing dates fall back to DateTime.MinValue and DateTime.MaxValue, and the other
            // filters fall back to empty strings. These same values are then passed to
            // GetFlowReport.
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            Model.Entries = reportService.GetFlowReport(idab, Model.from, Model.To
                                , RequestHelper.GetString("InvFrom", ""), RequestHelper.GetString("InvTo", "")
                                , RequestHelper.GetString("category", ""), RequestHelper.GetString("location", ""));
            // The entity reports default the cost rule to "WA", but here it defaults to "All" when
            // ddlCost is absent.
            Model.CostRule = RequestHelper.GetString("ddlCost", "All");
        }
    }
}
