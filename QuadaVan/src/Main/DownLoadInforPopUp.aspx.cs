/*
 * Code-behind for a popup page derived from BaseWebPage; its load handler is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure;
using Zero.WebHelper;
namespace QuadaVan.Main
{
    public partial class DownLoadInforPopUp : BaseWebPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
