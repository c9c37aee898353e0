using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Unity;

namespace QuadaVan.Report
{
    public partial class ILGPR_FC : BasePage
    {
        protected ICommonInformation commonInformation = null;
        protected IAccountBookService accountBookService = null;
        protected ICurrencyService currencyService = null;
        protected IReportService reportService = null;
        protected IAccountService accountService = null;
        protected ISystemProfileService systemProfileService = null;
        protected FlowReportModel Model = new FlowReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            long IDAB = commonInformation.GetSessionIDAB();
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            Model.Title = Resources.Report.ILGPR_FC;
            Model.Company = accountBookService.GetAccountBookByIDAB(IDAB);
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            Model.Entries = reportService.GetFlowReport(IDAB, Model.from, Model.To, RequestHelper.GetString("InvFrom", ""), RequestHelper.GetString("InvTo", ""), RequestHelper.GetString("category", ""), RequestHelper.GetString("location", ""));
            Model.CostRule = RequestHelper.GetString("ddlCost", "All");



        }
    }
}
