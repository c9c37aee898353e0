/*
 * ASP.NET code-behind class cpa, built on BaseWebPage, with an empty Page_Load handler that adds
 * no work of its own on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Resources;
using Zero.Core.Services;
using Zero.Core.Infrastructure;

namespace QuadaVan.Main
{
    public partial class cpa : BaseWebPage 
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
