/*
 * Builds the stocktake report model that the page markup renders. Page_Load resolves its services,
 * checks report access, and then fills the model for the session's account book. The model gets
 * the system currency, a localized title, the company record and the cut-off date. It also gets
 * the stocktake entries, filtered by the inventory range, category and location from the query,
 * and the cost rule label.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Report
{
    public partial class StocktakeReport : BasePage
    {
        protected Zero.WebHelper.ICommonInformation commonInformation;
        protected Zero.Core.Services.IAccountBookService accountBookService;
        protected Zero.Core.Services.ICurrencyService currencyService;
        protected Zero.Core.Services.IReportService reportService;
        protected Zero.Core.Services.IAccountService accountService;
        protected Zero.Core.Services.ISystemProfileService systemProfileService;

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<Zero.Core.Services.AccountBookService>();
            currencyService = Helper.getContainer().Resolve<Zero.Core.Services.CurrencyService>();
            reportService = Helper.getContainer().Resolve<Zero.Core.Services.ReportService>();

            // The access check runs before the account book ID or any report data is read.
            commonInformation.CheckAccessReport("Various Analysis Reports");
            long IDAB = commonInformation.GetSessionIDAB();

            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            Model.Title = Resources.Report.InvStocktakeRpt;
            Model.Company = accountBookService.GetAccountBookByIDAB(IDAB);
            // Without a DateTo value the cut-off is DateTime.MaxValue, and the report call
            // receives that as its end date.
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);
            Model.Entries = reportService.GetStocktakeReport(IDAB, Model.To, RequestHelper.GetString("InvFrom", ""),
                RequestHelper.GetString("InvTo", ""), RequestHelper.GetString("category", ""), RequestHelper.GetString("location", ""));
            Model.CostRule = RequestHelper.GetString("ddlCost", "WA");
            // Only "WA", which is also the default, gets a localized weighted-average label; any
            // other rule code is shown as given.
            if (Model.CostRule == "WA")
            {
                Model.CostName = Resources.Report.WtAvg;
            }
            else
            {
                Model.CostName = Model.CostRule;
            }
        }

        /// <summary>
        /// Created at declaration so Model is never null when Page_Load assigns its members.
        /// </summary>
        protected Zero.WebHelper.ViewModels.StocktakeReportModel Model = new Zero.WebHelper.ViewModels.StocktakeReportModel();
    }
}
