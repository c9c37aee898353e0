/*
 * Sets up a report search form from the type query parameter. Each recognised value sets the
 * title, the business-entity label, the URL that fills the entity drop-down and the URL the search
 * submits to, then checks report access and sets GroupType. The searches go to three report pages,
 * CommonReport, ByBEReport and MovementReport, each with a sales, purchase or expense variant. For
 * the two by-entity cost reports, the cost parameter also adds a costing label to the title. All
 * six services are resolved on each load, but Page_Load itself calls only commonInformation.
 */
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Unity;

namespace QuadaVan.Report
{
    public partial class CommonReportSearch : BasePage
    {
        protected CommonReportSearchModel Model;
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        /// <summary>
        /// Every branch of Page_Load sets this: -1 for sales types, 1 for purchase types and 2 for
        /// expense types.
        /// </summary>
        protected short GroupType = 0;
        /// <summary>
        /// Holds the raw type query value, copied unchanged.
        /// </summary>
        protected string type2 = "";
        /// <summary>
        /// Only GetTital sets this, so it stays empty for every type except salesbycus and
        /// purchasebysup.
        /// </summary>
        protected string cost2 = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            Model = new CommonReportSearchModel();

            string type = RequestHelper.GetString("type", "");
            type2 = type;
            if (type == "salesrpt")
            {
                Model.Title = Resources.Report.SalesRpt;
                Model.BEName = Resources.Report.Customer;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/CommonReport.aspx?type=sales";
                // The access check runs after the model is filled. It uses the report group that
                // matches the branch: sales, purchases, or various for the expense types.
                commonInformation.CheckAccessReport("Sales Analysis Reports");
                GroupType = -1;
            }
            else if (type == "purchaserpt")
            {
                Model.Title = Resources.Report.PurRpt;
                Model.BEName = Resources.Report.Supplier;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Supplier.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/CommonReport.aspx?type=purchase";
                commonInformation.CheckAccessReport("Purchases Analysis Reports");
                GroupType = 1;
            }
            else if (type == "expenserpt")
            {
                Model.Title = Resources.Report.ExpRpt;
                Model.BEName = Resources.Report.Vendor;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Vendor.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/CommonReport.aspx?type=expense";
                commonInformation.CheckAccessReport("Various Analysis Reports");
                GroupType = 2;
            }
            else if (type == "salesbycus")
            {
                Model.Title = Resources.Report.SalesByCust;
                Model.BEName = Resources.Report.Customer;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/ByBEReport.aspx?type=sales";
                // Only this branch and purchasebysup read cost, and a missing value defaults to
                // "WA". CostRule must be set before GetTital is called, because GetTital labels
                // the title and records the rule in cost2.
                Model.CostRule = RequestHelper.GetString("cost", "WA");
                Model.Title = GetTital(Model.Title, Model.CostRule);
                commonInformation.CheckAccessReport("Sales Analysis Reports");
                GroupType = -1;
            }
            else if (type == "purchasebysup")
            {
                Model.Title = Resources.Report.PurBySupp;
                Model.BEName = Resources.Report.Supplier;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Supplier.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/ByBEReport.aspx?type=purchase";
                Model.CostRule = RequestHelper.GetString("cost", "WA");
                Model.Title = GetTital(Model.Title, Model.CostRule);
                commonInformation.CheckAccessReport("Purchases Analysis Reports");
                GroupType = 1;
            }
            else if (type == "expensebyven")
            {
                // Unlike the other two by-entity types, expense by vendor reads no cost rule. Its
                // title gets no costing label, and CostRule is not assigned here.
                Model.Title = Resources.Report.ExpByVen;
                Model.BEName = Resources.Report.Vendor;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Vendor.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/ByBEReport.aspx?type=expense";
                commonInformation.CheckAccessReport("Various Analysis Reports");
                GroupType = 2;
            }
            else if (type == "salesmov")
            {
                Model.Title = Resources.Report.SalesMoveRpt;
                Model.BEName = Resources.Report.Customer;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/MovementReport.aspx?type=sales";
                commonInformation.CheckAccessReport("Sales Analysis Reports");
                GroupType = -1;
            }
            else if (type == "purchasemov")
            {
                Model.Title = Resources.Report.PurMoveRpt;
                Model.BEName = Resources.Report.Supplier;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Supplier.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/MovementReport.aspx?type=purchase";
                commonInformation.CheckAccessReport("Purchases Analysis Reports");
                GroupType = 1;
            }
            else
            {
                // Any type that matches none of the branches, including the empty default, lands
                // here and opens the expense movement search.
                Model.Title = Resources.Report.ExpMoveRpt;
                Model.BEName = Resources.Report.Vendor;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Vendor.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/MovementReport.aspx?type=expense";
                commonInformation.CheckAccessReport("Various Analysis Reports");
                GroupType = 2;
            }
        }

        /// <summary>
        /// Adds the label for a costing rule to a title and records the rule in cost2. "WA" adds
        /// WAvg and "FIFO" adds FIFO; any other value, including an unknown one, adds LIFO. For
        /// example, with no cost parameter the caller passes "WA", which gives the SalesByCust
        /// title, a space, then the WAvg text.
        /// </summary>
        private string GetTital(string title, string cost)
        {
            cost2 = cost;
            string str = "";
            if (cost == "WA")
            {
                str = title + " " + Resources.Report.WAvg;
            }
            else if (cost == "FIFO")
            {
                str = title + " " + Resources.Report.FIFO;
            }
            else
            {
                str = title + " " + Resources.Report.LIFO;
            }
            return str;
        }
    }
}
