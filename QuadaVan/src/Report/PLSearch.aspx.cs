/*
 * On every load, resolves CommonInformation from the container and passes the "Various Analysis
 * Reports" group to CheckAccessReport; the page does nothing else here.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Zero.DatabaseProvider;
using Unity;

namespace QuadaVan.Report
{
    public partial class PLSearch : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            var commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            commonInformation.CheckAccessReport("Various Analysis Reports");
        }
    }
}
