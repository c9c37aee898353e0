using System;
using System.Collections.Generic;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// 销售 / 采购 / 费用报表 (CommonReportSearch 的 salesrpt, purchaserpt, expenserpt): type = sales / purchase / expense,
    /// DateFrom, DateTo, BEFrom, BETo, GroupFrom, GroupTo
    /// </summary>
    public class CommonReport : BasePage
    {
        protected CommonReportModel Model = new CommonReportModel();
        protected long IDAB;
        protected string type;

        protected void Page_Load(object sender, EventArgs e)
        {
            type = RequestHelper.GetString("type", "");
            IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
            Model.BusinessType = type == "sales" ? BusinessType.Invoice : type == "purchase" ? BusinessType.Purchase : BusinessType.Expenses;
            Model.BEName = type == "sales" ? Resources.Report.Customer : type == "purchase" ? Resources.Report.Supplier : Resources.Report.Vendor;
            Model.Company = Helper.getContainer().Resolve<AccountBookService>().GetAccountBookByIDAB(IDAB);
            Model.Cur = Helper.getContainer().Resolve<CurrencyService>().GetSystemCurrency(IDAB).Cur;
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            Load(Helper.getContainer().Resolve<ReportService>());
        }

        protected virtual void Load(IReportService reportService)
        {
            Model.Title = type == "sales" ? Resources.Report.SalesRpt : type == "purchase" ? Resources.Report.PurRpt : Resources.Report.ExpRpt;
            Model.Entries = reportService.GetBEReport(IDAB, Model.BusinessType, Model.from, Model.To, RequestHelper.GetString("BEFrom", ""),
                RequestHelper.GetString("BETo", ""), RequestHelper.GetString("GroupFrom", ""), RequestHelper.GetString("GroupTo", ""));
        }
    }

    /// <summary>
    /// 往来变动报表 (CommonReportSearch 的 salesmov, purchasemov, expensemov): 参数同 CommonReport
    /// </summary>
    public class MovementReport : CommonReport
    {
        protected List<MovementReportEntry> Entries;

        protected override void Load(IReportService reportService)
        {
            Model.Title = type == "sales" ? Resources.Report.SalesMoveRpt : type == "purchase" ? Resources.Report.PurMoveRpt : Resources.Report.ExpMoveRpt;
            Entries = reportService.GetMovementReport(IDAB, Model.BusinessType, Model.from, Model.To, RequestHelper.GetString("BEFrom", ""),
                RequestHelper.GetString("BETo", ""), RequestHelper.GetString("GroupFrom", ""), RequestHelper.GetString("GroupTo", ""));
        }
    }
}
