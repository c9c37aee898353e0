/*
 * Guards this search page, a plain Page rather than a BasePage: each load resolves the common
 * information service and checks access to "Various Analysis Reports".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zero.WebHelper;
using Zero.Core.Services;
using Unity;

namespace QuadaVan.Report
{
    public partial class TBSearch : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();
            commonInformation.CheckAccessReport("Various Analysis Reports");
        }
    }
}
