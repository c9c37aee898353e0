/*
 * News update page code-behind whose empty load handler adds no server-side logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuadaVan.Main
{
    public partial class newsupdate : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
