/*
 * Fills this search page's view model on each load: it checks report access, then sets the title,
 * the customer label, the URL for customer dropdown data and the search target URL.
 */
using System;

using Unity;

using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report {
    public partial class GRNGDNSearch : BasePage {
        protected CommonReportSearchModel Model;

        protected void Page_Load(
            object sender,
            EventArgs e
        ) {
            this.Model = new CommonReportSearchModel();

            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            commonInformation.CheckAccessReport("Various Analysis Reports");

            this.Model.Title = Resources.Report.GRNGDN;
            this.Model.BEName = Resources.Report.Customer;
            // Both URLs are prefixed with RequestHelper.GetPath(), and the customer handler URL
            // carries Add=All in its query string.
            this.Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
            this.Model.SearchUrl = RequestHelper.GetPath() + "Report/GRNGDN.aspx";
        }
    }
}
