/*
 * Fills an OSReportModel for either quotations or purchase orders, chosen by the type query
 * parameter, then gets the entries from GetOSReport for the requested date, entity, invoice and
 * group ranges. The branch sets the business type, the system currency of the session's account
 * book, and the labels for entity, bill and order. The account book record and the date range are
 * set after it. All seven services are resolved on each load, though Page_Load calls only
 * commonInformation, currencyService, accountBookService and reportService.
 */
using Unity;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    public partial class OSReport : BasePage
    {
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected IBusinessEntityService businessEntityService;
        protected OSReportModel Model = new OSReportModel();
        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            businessEntityService = Helper.getContainer().Resolve<BusinessEntityService>();

            string type = RequestHelper.GetString("type", "");

            // Both branches set IDAB from the session, so it is assigned before it is used after
            // the if/else.
            long IDAB;
            // Only the exact value "so" selects quotations; any other value, including a missing
            // one, builds the purchase order report.
            if (type == "so")
            {
                Model.BusinessType = BusinessType.Quotation;

                IDAB = commonInformation.GetSessionIDAB();
                Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
                Model.Title = Resources.Report.OSQuotation;
                Model.BEName = Resources.Report.Customer;
                Model.BillName = Resources.Report.Invoice;
                Model.OrderName = Resources.Report.Quotation;
            }
            else
            {
                Model.BusinessType = BusinessType.PurchaseOrder;

                IDAB = commonInformation.GetSessionIDAB();
                Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
                Model.Title = Resources.Report.OSPO;
                Model.BEName = Resources.Report.Supplier;
                Model.BillName = Resources.Report.PurchasesBill;
                Model.OrderName = Resources.Report.PO;
            }
            Model.Company = accountBookService.GetAccountBookByIDAB(IDAB);
            // A missing date is passed as DateTime.MinValue or DateTime.MaxValue, the widest
            // possible value for that end.
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);

            // The six bound strings are empty when their parameter is missing. Their order, from
            // then to for entities, invoices and groups, must match the GetOSReport parameter
            // list.
            Model.Entries = reportService.GetOSReport(
                                IDAB,
                                Model.BusinessType,
                                Model.from,
                                Model.To,
                                RequestHelper.GetString("BEFrom", ""),
                                RequestHelper.GetString("BETo", ""),
                                RequestHelper.GetString("InvFrom", ""),
                                RequestHelper.GetString("InvTo", ""),
                                RequestHelper.GetString("GroupFrom", ""),
                                RequestHelper.GetString("GroupTo", ""));
        }
    }
}
