/*
 * Base page that resolves CommonInformation from a container before initialization and applies its
 * language to the page's culture settings.
 */
using Unity;
using System;
using System.Web.UI;

namespace Zero.WebHelper
{
    public class BaseWebPage : Page
    {
        protected string language = "";
        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            var informationModel = WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            language = informationModel.GetLanguage();
            // Set here so later page stages use this language.
            this.Culture = language;
            this.UICulture = language;
        }
    }
}
