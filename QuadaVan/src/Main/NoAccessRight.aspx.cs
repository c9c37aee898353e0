/*
 * On each load, resolves the common-information service from the container and stores its index
 * URL in a protected field for the page markup.
 */
using System;
using Unity;
using Zero.WebHelper;
using System.Web.UI;

namespace QuadaVan.Main
{
    public partial class NoAccessRight : Page
    {
        protected string IndexURL = "";
        protected void Page_Load(object sender, EventArgs e)
        {
                ICommonInformation infor = Helper.getContainer().Resolve<CommonInformation>();
                IndexURL = infor.GetIndexUrl();
        }
    }
}
