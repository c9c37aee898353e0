using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure;
using Unity;
using Zero.WebHelper;

namespace QuadaVan.Report
{
	public class AVSSearch : BasePage
	{
        protected HtmlForm form1;

	    protected void Page_Load(object sender, EventArgs e)
        {
            var commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            commonInformation.CheckAccessReport("Various Analysis Reports");
        }
    }
}
