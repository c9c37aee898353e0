/*
 * Chooses the error message and heading for a subscription page from the request's type parameter,
 * and looks up the index URL. The three protected fields are set during load so the page markup
 * can read them.
 */
using System;
using System.Web.UI;
using Unity;
using Zero.Core.Infrastructure;
using Zero.WebHelper;

namespace QuadaVan.Main
{
    public class SubscribeReport : BasePage
    {
        protected string ErrorMsg = Resources.Messages.SubscribeRpt;
        protected string title = Resources.Messages.Report;
        protected string indexUrl = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            string type = Zero.WebHelper.RequestHelper.GetString("type", "");
            // Any other type falls back to the report texts, including a missing parameter, which
            // reads as an empty string.
            if (type == SubscribeType.FunctionZone)
            {
                ErrorMsg = Resources.Messages.SubscribeFunction;
                title = Resources.Messages.Function;
            }
            else
            {
                ErrorMsg = Resources.Messages.SubscribeRpt;
                title = Resources.Messages.Report;
            }

            // Resolves the concrete CommonInformation from the container so the page can render a
            // link back to the index.
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            indexUrl = commonInformation.GetIndexUrl();


        }
    }
}
