/*
 * Declares an ASP.NET Web Forms code-behind page deriving from CPABasePage, whose load handler
 * does nothing.
 */
using System;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuadaVan.CPA
{
    public partial class RCS : CPABasePage
    {
        /// <summary>
        /// The handler is empty, so this class adds no work when the page loads.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
