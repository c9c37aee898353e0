/*
 * Page_Load only resolves the common information helper and checks "View" access on "Bal"; the
 * page has no other logic.
 */
using System;
using Unity;
using WebHelper = Zero.WebHelper;

namespace QuadaVan.Report
{
    public class BLSearch_P : WebHelper.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            WebHelper.ICommonInformation commonInformation = WebHelper.Helper.getContainer().Resolve<WebHelper.CommonInformation>();
            commonInformation.CheckAccess("Bal", "View");
        }
    }
}
