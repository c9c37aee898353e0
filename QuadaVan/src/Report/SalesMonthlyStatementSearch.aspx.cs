/*
 * Builds the search-screen model for the sales monthly statement on each page load. It resolves
 * services from the container, then sets the title, the customer dropdown source, the search
 * target URL and the currency choices for the current account book, and finally checks report
 * access.
 */
using System;
using System.Linq;

using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

using Zero.Core.Services;

using Unity;

namespace QuadaVan.Report
{
    /// <summary>
    /// This class is the code behind of Sales Monthly Statement Search screen.
    /// </summary>
    public class SalesMonthlyStatementSearch : BasePage
    {
        /// <summary>
        /// Search and filter data for Report Search screen.
        /// </summary>
        protected CommonReportSearchModel Model;

        /// <summary>
        /// These service fields are assigned only in Page_Load.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        /// <summary>
        /// Initialize serveral configuration and parameter for Report Search screen.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each service is resolved by its concrete type and held through its interface.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            Model = new CommonReportSearchModel();

            // This session account book id scopes both currency lookups below.
            long AccyID = commonInformation.GetSessionIDAB();
            Model.Title = Resources.Report.SalesMonthStatmt;
            Model.BEName = Resources.Report.Customer;
            // The customer dropdown is fed by this handler, with Add=All passed as a query
            // parameter.
            Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
            Model.SearchUrl = RequestHelper.GetPath() + "Report/SalesMonthlyStatement.aspx";

            Model.Currencies = currencyService.GetCurrencies(AccyID).ToList();
            // The default selection is the system currency's Cur value.
            Model.Currency = currencyService.GetSystemCurrency(AccyID).Cur;

            // The access check runs last, after the model is filled.
            commonInformation.CheckAccessReport("Sales Analysis Reports");
        }
    }
}
