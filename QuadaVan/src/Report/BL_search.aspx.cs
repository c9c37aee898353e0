using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Services;

namespace QuadaVan.Report
{
    public partial class BLSearch : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation common = Helper.getContainer().Resolve<CommonInformation>();
            common.CheckAccessReport("Various Analysis Reports");
        }
    }
}
