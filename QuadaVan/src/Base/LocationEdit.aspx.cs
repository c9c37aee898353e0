/*
 * Runs CommonInformation's access check for the Inventory object at level All on every load; the
 * page has no other load logic.
 */
using Unity;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Infrastructure;


namespace QuadaVan.Base
{
    public partial class LocationEdit : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation common = Helper.getContainer().Resolve<CommonInformation>();
            common.CheckAccess("Inventory", "All");
        }
    }
}
