/*
 * On each load, the page checks the current user's access to the "Various Analysis Reports" report
 * through the CommonInformation resolved from the container.
 */
using System;
using Unity;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// GLSearch
    /// </summary>
    public class GLSearch : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation ei = (ICommonInformation)Helper.getContainer().Resolve(typeof(CommonInformation));
            ei.CheckAccessReport("Various Analysis Reports");
        }
    }
}
