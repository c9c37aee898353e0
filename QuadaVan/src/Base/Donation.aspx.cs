/*
 * Code-behind for a page whose load handler is empty, so the page renders from its markup and base
 * Page behavior alone.
 */
using System;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Zero.Core.Model;
using Zero.Core.Services;
using QuadaVan;
using Zero.Core.Infrastructure;

namespace QuadaVan.Base
{
    public partial class Donation : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }
}
