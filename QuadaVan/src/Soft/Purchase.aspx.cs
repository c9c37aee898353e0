/*
 * Declares a page class that inherits BaseWebPage, and its Page_Load handler is empty, so it adds
 * no request handling of its own.
 */
using System;
using Resources;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zero.WebHelper;
using Zero.Core.Infrastructure;

namespace QuadaVan.Soft {
    public class Purchase : BaseWebPage {

        protected void Page_Load(object sender, EventArgs e) {
            
        }
    }
}
