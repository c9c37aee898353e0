/*
 * On every load the page resolves the common-information service from the container and calls its
 * access check with "Account" and "All"; the handler does nothing further.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core;
using Zero.Core.Infrastructure;
using Unity;


namespace QuadaVan.Base
{
    public partial class PersonalItemList : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            ICommonInformation inf = Helper.getContainer().Resolve<CommonInformation>();
            inf.CheckAccess("Account", "All");

        }
    }
}
