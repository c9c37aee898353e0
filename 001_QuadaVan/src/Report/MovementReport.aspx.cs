using System;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// 往来变动报表 (CommonReportSearch 的 salesmov, purchasemov, expensemov): type = sales / purchase / expense
    /// </summary>
    public class MovementReport : BasePage
    {
        protected MovementReportModel Model = new MovementReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IAccountBookService accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            ICurrencyService currencyService = Helper.getContainer().Resolve<CurrencyService>();
            IReportService reportService = Helper.getContainer().Resolve<ReportService>();

            string type = RequestHelper.GetString("type", "");
            Model.BusinessType = type == "sales" ? BusinessType.Invoice : type == "purchase" ? BusinessType.Purchase : BusinessType.Expenses;
            Model.Title = type == "sales" ? Resources.Report.SalesMoveRpt : type == "purchase" ? Resources.Report.PurMoveRpt : Resources.Report.ExpMoveRpt;
            Model.BEName = type == "sales" ? Resources.Report.Customer : type == "purchase" ? Resources.Report.Supplier : Resources.Report.Vendor;

            long IDAB = commonInformation.GetSessionIDAB();
            Model.Company = accountBookService.GetAccountBookByIDAB(IDAB);
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            Model.Entries = reportService.GetMovementReport(IDAB, Model.BusinessType, Model.from, Model.To, RequestHelper.GetString("BEFrom", ""),
                RequestHelper.GetString("BETo", ""), RequestHelper.GetString("GroupFrom", ""), RequestHelper.GetString("GroupTo", ""));
        }
    }
}
