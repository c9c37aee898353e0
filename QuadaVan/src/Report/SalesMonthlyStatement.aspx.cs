/*
 * Assembles a monthly sales statement on each load. After the sales report access check, it reads
 * filters from the request and looks up the company, currency rate and customer for the session's
 * account book. It then stores the fetched entries on Model.
 */
using System;
using System.Linq;

using Unity;

using Zero.Core.Model;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report {
    public partial class SalesMonthlyStatement : BasePage {
        protected ICommonInformation commonInformation;

        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected IBusinessEntityService businessEntityService;

        protected MonthlyReportModel Model = new MonthlyReportModel();

        protected void Page_Load(
            object sender,
            EventArgs e
        ) {
            this.commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            this.accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            this.currencyService = Helper.getContainer().Resolve<CurrencyService>();
            this.reportService = Helper.getContainer().Resolve<ReportService>();
            this.accountService = Helper.getContainer().Resolve<AccountService>();
            this.systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            this.businessEntityService = Helper.getContainer().Resolve<BusinessEntityService>();

            this.commonInformation.CheckAccessReport("Sales Analysis Reports");
            var idab = this.commonInformation.GetSessionIDAB();
            // IDBE is 0 when the request lacks it, and this one value picks both the customer
            // record and the entries that GetMonthlyReport returns.
            var IDBE = RequestHelper.GetLong("IDBE", 0);

            Model.Title = Resources.Report.SalesMonthStatmt;
            Model.BEName = Resources.Report.Customer;
            Model.BillName = Resources.Report.Invoice;

            Model.Company = accountBookService.GetAccountBookByIDAB(idab);
            Model.BETo = RequestHelper.GetString("BEToText", "All");
            // Without a Date parameter, the cut-off is DateTime.MaxValue, the latest value
            // DateTime can hold.
            Model.To = RequestHelper.GetDateTime("Date", DateTime.MaxValue);
            Model.Cur = RequestHelper.GetString("cur", "");
            // Rate stays 1 unless the first currency of this book whose Cur equals Model.Cur has a
            // nonzero Rate, so an unknown code or a stored rate of 0 leaves it at 1.
            Model.Rate = 1;

            var curRate = currencyService.GetCurrencies(idab).Where(c => c.Cur == Model.Cur).FirstOrDefault();
            if (curRate != null && curRate.Rate != 0) {
                Model.Rate = curRate.Rate;
            }

            Model.BE = businessEntityService.GetBusinessEntity(idab, IDBE);

            // overDays defaults to 0 and goes to GetMonthlyReport unchanged, along with the
            // cut-off date and the customer ID.
            Model.OverDays = RequestHelper.GetInt("overDays", 0);

            Model.Entries = reportService.GetMonthlyReport(idab, Model.To, IDBE, Model.OverDays);
        }
    }
}
