/*
 * Code-behind for a page derived from CPABasePage; its load handler does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Services;
using Zero.WebHelper;

namespace QuadaVan.CPA
{
    public partial class PO : CPABasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
