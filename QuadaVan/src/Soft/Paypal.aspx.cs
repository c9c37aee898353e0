using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure;

namespace QuadaVan.Soft
{
    public partial class Paypal : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
