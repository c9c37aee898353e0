/*
 * Code-behind for the software purchase page, deriving from BaseWebPage; its Page_Load is empty,
 * leaving any behavior to the base class and markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Zero.Core.Model;

namespace QuadaVan.Soft
{
    public partial class Purchase_Software : BaseWebPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
