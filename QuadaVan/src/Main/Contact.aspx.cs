/*
 * Contact page code-behind that derives from BaseWebPage; its load handler is empty and adds no
 * logic of its own.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;


namespace QuadaVan.Main
{
    public partial class Contact : BaseWebPage
    {
        protected void Page_Load(object sender, EventArgs e)  
        {
        }
    }
}
