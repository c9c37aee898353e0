using System;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// 账龄分析 (AgingReportSearch 的结果页): type = sales / purchase / expense, 其余参数同 AgingReportExport
    /// </summary>
    public class AgingReport : BasePage
    {
        protected AgingReportModel Model = new AgingReportModel();
        protected string ExportUrl;

        protected void Page_Load(object sender, EventArgs e)
        {

            string type = RequestHelper.GetString("type", "");
            Model.BusinessType = BusinessType.Expenses;
            Model.Title = Resources.Report.ExpAgingR;
            Model.BEName = Resources.Report.Vendor;
            Model.BillName = Resources.Report.Expenses;
            if (type == "sales")
            {
                Model.BusinessType = BusinessType.Invoice;
                Model.Title = Resources.Report.SalesAgingR;
                Model.BEName = Resources.Report.Customer;
                Model.BillName = Resources.Report.Invoice;
            }
            else if (type == "purchase")
            {
                Model.BusinessType = BusinessType.Purchase;
                Model.Title = Resources.Report.PurAgingR;
                Model.BEName = Resources.Report.Supplier;
                Model.BillName = Resources.Report.Purchases;
            }

            Helper.getContainer().Resolve<CommonInformation>().CheckAccessReport(type == "sales" ? "Sales Analysis Reports" : type == "purchase" ? "Purchases Analysis Reports" : "Various Analysis Reports");
            long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
            Model.Company = Helper.getContainer().Resolve<AccountBookService>().GetAccountBookByIDAB(IDAB);
            Model.Cur = Helper.getContainer().Resolve<CurrencyService>().GetSystemCurrency(IDAB).Cur;
            Model.BEFrom = RequestHelper.GetString("BEFrom", "");
            Model.BETo = RequestHelper.GetString("BETo", "");
            Model.To = RequestHelper.GetDateTime("Date", DateTime.Now.Date);
            Model.Entries = Helper.getContainer().Resolve<ReportService>().GetAgingReport(IDAB, Model.BusinessType, Model.To, Model.BEFrom, Model.BETo,
                RequestHelper.GetLong("Man", 0), RequestHelper.GetString("GroupFrom", ""), RequestHelper.GetString("GroupTo", ""));
            ExportUrl = Request.Url.Query.Replace("type=" + type, "type=" + Model.BusinessType);
        }
    }
}
