/*
 * Prepares the search form for the sales-by-inventory or purchases-by-inventory report and then
 * checks report access. From the "type" request value it picks the labels, the entity dropdown
 * data URL and the target search URL. Page_Load records the raw type in type2 and builds a new
 * Model. GetTital appends the cost-method label to the title and, as a side effect, records the
 * cost rule in cost2.
 */
using System;
using System.Text;
using System.Web;
using Zero.Core.Services;
using Zero.WebHelper.ViewModels;
using Unity;
using Zero.WebHelper;

namespace QuadaVan.Report
{
    public partial class ByInventoryReportSearch : BasePage
    {
        protected CommonReportSearchModel Model;

        /// <summary>
        /// Copies of the request's type and cost rule. Both stay empty until Page_Load runs, and
        /// cost2 is set only through GetTital.
        /// </summary>
        protected string type2 = "";
        protected string cost2 = "";

        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            string type = RequestHelper.GetString("type", "");
            type2 = type;
            // Only exactly "sales" selects the sales variant. Every other value, including a
            // missing one, gives the purchases variant.
            if (type == "sales")
            {
                Model = new CommonReportSearchModel();
                Model.Title = Resources.Report.SalesByInv;
                Model.BEName = Resources.Report.Customer;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
                // The search URL fixes the type for ByInventoryReport.aspx. The dropdown URL
                // passes Add=All to the customer data handler.
                Model.SearchUrl = RequestHelper.GetPath() + "Report/ByInventoryReport.aspx?type=sales";
                Model.CostRule = RequestHelper.GetString("cost", "WA");
                Model.Title = GetTital(Model.Title, Model.CostRule);
                // The access check runs after Model is filled and uses the report category that
                // matches the chosen branch.
                commonInformation.CheckAccessReport("Sales Analysis Reports");
            }
            else
            {
                Model = new CommonReportSearchModel();
                Model.Title = Resources.Report.PurByInv;
                Model.BEName = Resources.Report.Supplier;
                Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Supplier.ashx?Add=All";
                Model.SearchUrl = RequestHelper.GetPath() + "Report/ByInventoryReport.aspx?type=purchase";
                Model.CostRule = RequestHelper.GetString("cost", "WA");
                Model.Title = GetTital(Model.Title, Model.CostRule);
                commonInformation.CheckAccessReport("Purchases Analysis Reports");
            }
        }

        /// <summary>
        /// Only "WA" and "FIFO" are matched exactly; any other cost value, such as "fifo" or "",
        /// gets the LIFO label. For example, title T with cost "FIFO" returns T, a space, then the
        /// FIFO resource text.
        /// </summary>
        private string GetTital(string title, string cost)
        {
            cost2 = cost;
            string tital = "";

            if (cost == "WA")
            {
                tital = title + " " + Resources.Report.WAvg;
            }
            else if (cost == "FIFO")
            {
                tital = title + " " + Resources.Report.FIFO;
            }
            else
            {
                tital = title + " " + Resources.Report.LIFO;
            }

            return tital;
        }

        
    }
}
