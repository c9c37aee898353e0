/*
 * Fills the model of a consignment report search page after checking access to the
 * various-analysis reports. The title and search URL default to the consignment-in report, and the
 * customer dropdown URL is always the same. A consignType of "out" switches the title and search
 * URL to the consignment-out report.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Unity;
using Zero.Core;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    public partial class ConsignmentReportSearch : BasePage
    {
        //供Model中调用.
        protected CommonReportSearchModel Model;
        /// <summary>
        /// Keeps the raw consignType as given. A value other than "out" still gets the
        /// consignment-in model.
        /// </summary>
        protected string type2 = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            Model = new CommonReportSearchModel();

            string type = RequestHelper.GetString("type", "FlowReport").ToUpper();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();            
            commonInformation.CheckAccessReport("Various Analysis Reports");
            
            string consignType = RequestHelper.GetString("consignType", "in");
            type2 = consignType;
            Model.Title = Resources.WebText.ConsignmentInReportSearch;
            Model.BEName = Resources.Report.Customer;              
            Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";
            Model.SearchUrl = RequestHelper.GetPath() + "Report/ConsignmentReport.aspx?consignType=in";

            if (consignType == "out")
            {
                Model.Title = Resources.WebText.ConsignmentOutReportSearch;
                Model.SearchUrl = RequestHelper.GetPath() + "Report/ConsignmentReport.aspx?consignType=out";
            }
        }
    }
}
