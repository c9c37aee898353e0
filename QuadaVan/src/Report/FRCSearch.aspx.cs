/*
 * Sets up the search form for a group of reports that all submit to FlowReport.aspx. The
 * upper-cased type query parameter chooses only the title; the customer label, drop-down URL and
 * search URL are the same for every type.
 */
using Unity;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zero.WebHelper.ViewModels;
using Zero.WebHelper;



namespace QuadaVan.Report
{
    public partial class FRCSearch : BasePage
    {
        protected CommonReportSearchModel Model;
        protected void Page_Load(object sender, EventArgs e)
        {
            Model = new CommonReportSearchModel();
            // The default value and every comparison are upper-case, so matching ignores case.
            // With no type the value becomes "FLOWREPORT" and the first branch applies.
            string type = RequestHelper.GetString("type", "FlowReport").ToUpper();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            commonInformation.CheckAccessReport("Various Analysis Reports");
            // type2 keeps the upper-cased value, not the raw query string.
            type2 = type;

            if (type == "FlowReport".ToUpper())
            {
                Model.Title = Resources.Report.InvFlowRpt;
            }
            else if (type == "ISR")
            {
                Model.Title = Resources.Report.ISR;
            }
            else if (type == "IUPR_FC")
            {
                Model.Title = Resources.Report.IUPR_FC;
            }
            else if (type == "ILR")
            {
                Model.Title = Resources.Report.ILR;
            }
            else if (type == "IGPR_FC")
            {
                Model.Title = Resources.Report.IGPR_FC;
            }
            else if (type == "ILUPR_FC")
            {
                Model.Title = Resources.Report.ILUPR_FC;
            }
            else if (type == "ILGPR_FC")
            {
                Model.Title = Resources.Report.ILGPR_FC;
            }
            else if (type == "IFR_WA")
            {
                Model.Title = Resources.Report.IFR_WA;
            }
            else if (type == "IFR_FIFO")
            {
                Model.Title = Resources.Report.IFR_FIFO;
            }
            else if (type == "IFR_LIFO")
            {
                Model.Title = Resources.Report.IFR_LIFO;
            }

            // A type that matches no branch leaves Title as the new model has it, but the customer
            // fields and search URL below are still set.
            Model.BEName = Resources.Report.Customer;
            Model.BEUrl = RequestHelper.GetPath() + "Ajax/DDLData/Customer.ashx?Add=All";

            Model.SearchUrl = RequestHelper.GetPath() + "Report/FlowReport.aspx";
        }
        protected string type2 = "";
        protected int check = 0;
    }
}
