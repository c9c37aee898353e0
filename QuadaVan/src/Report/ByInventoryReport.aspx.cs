using System;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// 按存货的销售 / 采购报表 (ByInventoryReportSearch 的结果页): type = sales / purchase, ddlCost = WA / FIFO / LIFO
    /// </summary>
    public class ByInventoryReport : BasePage
    {
        protected ByBEReportModel Model = new ByBEReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {

            bool sales = RequestHelper.GetString("type", "") == "sales";
            Model.BusinessType = sales ? BusinessType.Invoice : BusinessType.Purchase;
            Model.Title = sales ? Resources.Report.SalesByInv : Resources.Report.PurByInv;
            Model.BillName = sales ? Resources.Report.Invoice : Resources.Report.Purchases;
            Model.BEName = sales ? Resources.Report.Customer : Resources.Report.Supplier;

            long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
            Model.Company = Helper.getContainer().Resolve<AccountBookService>().GetAccountBookByIDAB(IDAB);
            Model.Cur = Helper.getContainer().Resolve<CurrencyService>().GetSystemCurrency(IDAB).Cur;
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            Model.Entries = Helper.getContainer().Resolve<ReportService>().GetProductsReport(IDAB, Model.BusinessType, Model.from, Model.To, RequestHelper.GetString("InvFrom", ""), RequestHelper.GetString("InvTo", ""));
            Model.CostRule = RequestHelper.GetString("ddlCost", "WA");
        }
    }
}
