/*
 * Sets up the shared report search model for the stocktake report after checking the user's report
 * access, pointing it at the customer dropdown data and the report page.
 */
using Unity;
using Resources;
using System;
using System.Web;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    public partial class StocktakeReportSearch : BasePage
    {
        protected CommonReportSearchModel Model;

        protected void Page_Load(object sender, EventArgs e)
        {
            Model = new CommonReportSearchModel();

            ICommonInformation commonInfo = Helper.getContainer().Resolve<CommonInformation>();
            // Access is checked under the named report group before any model URLs are filled in.
            commonInfo.CheckAccessReport("Various Analysis Reports");

            Model.Title = Resources.Report.InvStocktakeRpt;
            Model.BEName = Resources.Report.Customer;

            // Both URLs are built from the application path returned by RequestHelper.GetPath.
            Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
            Model.SearchUrl = RequestHelper.GetPath() + "Report/StocktakeReport.aspx";
        }
    }
}
