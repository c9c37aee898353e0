/*
 * Fills a shared report search model on each page load, with no postback check, setting the report
 * title, a customer dropdown data source that includes an All option flag, and the IMR report page
 * as search target.
 */
using System;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// IMRSearch
    /// </summary>
    public class IMRSearch : BasePage
    {
        protected CommonReportSearchModel Model;
        protected void Page_Load(object sender, EventArgs e)
        {
            Model = new CommonReportSearchModel();
            Model.Title = Resources.Report.IMR;
            Model.BEName = Resources.Report.Customer;
            Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
            Model.SearchUrl = RequestHelper.GetPath() + "Report/IMR.aspx";
        }
    }
}
