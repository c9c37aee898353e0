using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuadaVan.Reseller
{
    public partial class POStatus : Zero.WebHelper.ResellerBasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
          
            
        }
    }
}
