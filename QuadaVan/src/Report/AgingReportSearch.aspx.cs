/*
 * Builds the search form for an aging report from the "type" query string. Page_Load resolves its
 * services from the shared container and creates a fresh CommonReportSearchModel. It then picks
 * one of three cases: sales, purchase, or any other value, which is treated as expense. Each case
 * sets the title, the party label, the dropdown data URL and the search target URL, runs an access
 * check for its report group, and sets GroupType.
 */
using System;
using Unity;
using WebHelper = Zero.WebHelper;
using Core = Zero.Core;

namespace QuadaVan.Report
{
    public class AgingReportSearch : WebHelper.BasePage
    {
        protected WebHelper.ViewModels.CommonReportSearchModel Model;
        protected WebHelper.ICommonInformation commonInformation;
        protected Core.Services.IAccountBookService accountBookService;
        protected Core.Services.ICurrencyService currencyService;
        protected Core.Services.IReportService reportService;
        protected Core.Services.IAccountService accountService;
        protected Core.Services.ISystemProfileService systemProfileService;
        /// <summary>
        /// Set in Page_Load to -1 for sales, 1 for purchase and 2 for any other type. It stays 0
        /// only until Page_Load runs.
        /// </summary>
        protected short GroupType = 0;

        /// <summary>
        /// Keeps the raw query value as received, or an empty string when the parameter is absent.
        /// </summary>
        protected string type2 = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = WebHelper.Helper.getContainer().Resolve<WebHelper.CommonInformation>();
            accountBookService = WebHelper.Helper.getContainer().Resolve<Core.Services.AccountBookService>();
            currencyService = WebHelper.Helper.getContainer().Resolve<Core.Services.CurrencyService>();
            reportService = WebHelper.Helper.getContainer().Resolve<Core.Services.ReportService>();
            accountService = WebHelper.Helper.getContainer().Resolve<Core.Services.AccountService>();
            systemProfileService = WebHelper.Helper.getContainer().Resolve<Zero.Core.Services.SystemProfileService>();

            Model = new WebHelper.ViewModels.CommonReportSearchModel();

            // A missing "type" defaults to an empty string, which matches neither named case. It
            // therefore falls through to the expense branch, as does any unrecognized value.
            var type = WebHelper.RequestHelper.GetString("type", "");

            type2 = type;

            if (type == "sales")
            {
                Model.Title = Resources.Report.SalesAgingR;
                Model.BEName = Resources.Report.Customer;
                // The dropdown source asks for an added All entry. The search URL passes the same
                // type on, so the target page receives the matching case.
                Model.BEUrl = WebHelper.RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
                Model.SearchUrl = WebHelper.RequestHelper.GetPath() + "Report/AgingReport.aspx?type=sales";

                commonInformation.CheckAccessReport("Sales Analysis Reports");

                GroupType = -1;
            }
            else if (type == "purchase")
            {
                Model.Title = Resources.Report.PurAgingR;
                Model.BEName = Resources.Report.Supplier;
                Model.BEUrl = WebHelper.RequestHelper.GetPath() + "Ajax/DDLData/Supplier.ashx?Add=All";
                Model.SearchUrl = WebHelper.RequestHelper.GetPath() + "Report/AgingReport.aspx?type=purchase";
                // Only the purchase case sets BusinessType. The sales and expense cases leave the
                // model's default value.
                Model.BusinessType = Core.Infrastructure.BusinessType.Purchase;

                commonInformation.CheckAccessReport("Purchases Analysis Reports");

                GroupType = 1;
            }
            else
            {
                // In this branch the access check runs before the model fields are filled, while
                // the other two branches fill the model first.
                commonInformation.CheckAccessReport("Various Analysis Reports");

                Model.Title = Resources.Report.ExpAgingR;
                Model.BEName = Resources.Report.Vendor;
                Model.BEUrl = WebHelper.RequestHelper.GetPath() + "Ajax/DDLData/Vendor.ashx?Add=All";
                // The target URL always carries type=expense, even when the incoming type was
                // empty or some other value.
                Model.SearchUrl = WebHelper.RequestHelper.GetPath() + "Report/AgingReport.aspx?type=expense";
                GroupType = 2;
            }
        }
    }
}
