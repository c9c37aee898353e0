using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuadaVan.Models;
using Zero.Models;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Convertor;
using Zero.Core.Data;
namespace QuadaVan.CPA
{
    public class POStatus : CPABasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
