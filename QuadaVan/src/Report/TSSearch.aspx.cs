using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Report
{
    public partial class TSSearch : Zero.WebHelper.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            commonInformation.CheckAccessReport("Various Analysis Reports");

        }
    }
}
