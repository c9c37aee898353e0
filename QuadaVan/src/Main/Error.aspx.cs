/*
 * ASP.NET page code-behind whose Page_Load handler is empty, so loading adds no behaviour of its
 * own.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Zero.WebHelper;

namespace QuadaVan.Main
{
    public partial class Error : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
