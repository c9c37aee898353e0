/*
 * Loads the data for this report for the current session's account book into the protected Model
 * and writes no output itself. Page_Load resolves its services from the container and reads the
 * session's account-book value. It then sets the system currency, title, company and date range,
 * the flow entries filtered by item range, category and location from the request, and the cost
 * rule.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Data;
using System.Linq.Expressions;

using Unity;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// Inventory Usage Per Report-Foreign Currency
    /// </summary>
    public partial class IUPR_FC : BasePage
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
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            // Every service call below is scoped by this value, so the model covers only the
            // current session's account book.
            long userID = commonInformation.GetSessionIDAB();
            Model.Cur = currencyService.GetSystemCurrency(userID).Cur;
            Model.Title = Resources.Report.IUPR_FC;
            Model.Company = accountBookService.GetAccountBookByIDAB(userID);
            // A missing DateFrom or DateTo falls back to DateTime.MinValue or DateTime.MaxValue,
            // leaving that end of the range open.
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);

            Model.Entries = reportService.GetFlowReport(userID, Model.from, Model.To
                                                        , RequestHelper.GetString("InvFrom", "")
                                                        , RequestHelper.GetString("InvTo", "")
                                                        , RequestHelper.GetString("category", "")
                                                        , RequestHelper.GetString("location", ""));
            // The cost rule defaults to All when ddlCost is absent. This method stores it on the
            // model and does not apply it to the entries.
            Model.CostRule = RequestHelper.GetString("ddlCost", "All");
        }
    }
}
