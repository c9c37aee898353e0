/*
 * Declares a page derived from CPABasePage whose load handler adds no logic of its own.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.Core.Services;
namespace QuadaVan.CPA
{
    public class POStatus : CPABasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
