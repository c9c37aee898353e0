using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Sub
{
    public class BillSummary : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
