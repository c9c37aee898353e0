/*
 * Builds a report grouped by business entity for the account book in the current session. The
 * "type" request value picks one of three variants: sales, purchase or expenses. Page_Load first
 * resolves its services from the Unity container. It then fills Model with the book's system
 * currency, localized labels, the company record, a date range and the entries returned by
 * reportService.GetBEInvReport. The three branches differ only in BusinessType, label resources
 * and whether CostRule is read.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using Unity;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Zero.Core.Infrastructure;

namespace QuadaVan.Report
{
    public partial class ByBEReport : BasePage
    {
        /// <summary>
        /// Allocated at construction, so Page_Load only sets its members and never has to create
        /// it.
        /// </summary>
        protected ByBEReportModel Model = new ByBEReportModel();

        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected IBusinessEntityService businessEntityService;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Concrete service classes are resolved and stored behind their interfaces. This has
            // to happen before the branches below, which call commonInformation, currencyService,
            // accountBookService and reportService.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            businessEntityService = Helper.getContainer().Resolve<BusinessEntityService>();

            // Only the exact, case-sensitive strings "sales" and "purchase" select those reports.
            // A missing value or any other value, including "Sales", falls through to the expense
            // report.
            string type = RequestHelper.GetString("type", "");
            if (type == "sales")
            {
                Model.BusinessType = BusinessType.Invoice;
                long idab = commonInformation.GetSessionIDAB();
                Model.Cur = currencyService.GetSystemCurrency(idab).Cur;

                Model.Title = Resources.Report.SalesByCust;
                Model.BEName = Resources.Report.Customer;
                Model.BillName = Resources.Report.Invoice;
                Model.Company = accountBookService.GetAccountBookByIDAB(idab);
                // Absent dates default to DateTime.MinValue and DateTime.MaxValue, so omitting
                // DateFrom or DateTo passes the widest possible bound to GetBEInvReport.
                Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
                Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
                // The entity and group bounds default to empty strings when missing. The from and
                // To values stored on Model are the ones passed here, so the range shown on the
                // page matches the range queried.
                Model.Entries = reportService.GetBEInvReport(idab, BusinessType.Invoice, Model.from, Model.To
                                    , RequestHelper.GetString("BEFrom", ""), RequestHelper.GetString("BETo", "")
                                    , RequestHelper.GetString("GroupFrom", ""), RequestHelper.GetString("GroupTo", ""));
                // The cost rule defaults to "WA" when ddlCost is absent.
                Model.CostRule = RequestHelper.GetString("ddlCost", "WA");
            }
            else if (type == "purchase")
            {
                Model.BusinessType = BusinessType.Purchase;
                long idab = commonInformation.GetSessionIDAB();
                Model.Cur = currencyService.GetSystemCurrency(idab).Cur;

                Model.Title = Resources.Report.PurBySupp;
                Model.BEName = Resources.Report.Supplier;
                Model.BillName = Resources.Report.Purchases;
                Model.Company = accountBookService.GetAccountBookByIDAB(idab);
                Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
                Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
                Model.Entries = reportService.GetBEInvReport(idab, BusinessType.Purchase, Model.from, Model.To
                                    , RequestHelper.GetString("BEFrom", ""), RequestHelper.GetString("BETo", "")
                                    , RequestHelper.GetString("GroupFrom", ""), RequestHelper.GetString("GroupTo", ""));
                Model.CostRule = RequestHelper.GetString("ddlCost", "WA");
            }
            else
            {
                // This branch sets no CostRule, so Model.CostRule keeps whatever value
                // ByBEReportModel gives it initially.
                Model.BusinessType = BusinessType.Expenses;
                long idab = commonInformation.GetSessionIDAB();
                Model.Cur = currencyService.GetSystemCurrency(idab).Cur;

                Model.Title = Resources.Report.ExpRpt;
                Model.BEName = Resources.Report.Vendor;
                Model.BillName = Resources.Report.Expenses;
                Model.Company = accountBookService.GetAccountBookByIDAB(idab);
                Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
                Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
                Model.Entries = reportService.GetBEInvReport(idab, BusinessType.Expenses, Model.from, Model.To
                                    , RequestHelper.GetString("BEFrom", ""), RequestHelper.GetString("BETo", "")
                                    , RequestHelper.GetString("GroupFrom", ""), RequestHelper.GetString("GroupTo", ""));
            
            }
        }
    }
}
