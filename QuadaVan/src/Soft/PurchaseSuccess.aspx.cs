/*
 * Copies the "user" count and "Edition" code from the request into protected fields for the page,
 * passing 1 and "P" to RequestHelper as their defaults.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;

namespace QuadaVan.Soft
{
    public partial class PurchaseSuccess : Zero.WebHelper.BaseWebPage
    {
        protected int count = 1;
        protected String Edition = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            count = RequestHelper.GetInt("user", 1);
            Edition = RequestHelper.GetString("Edition", "P");
        }
    }
}
