/*
 * Resolves the shared information service from the container and checks access for "Inventory"
 * with "All" on each load, and does nothing further.
 */
using System;
using Unity;
using Zero.Core;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Resources;

namespace QuadaVan
{
    namespace Base
    {
        public partial class SizeEdit : BasePage
        {
            protected void Page_Load(object sender, EventArgs e)
            {
                
                ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
                commonInformation.CheckAccess("Inventory", "All");
                
            }
        }
    }
}
