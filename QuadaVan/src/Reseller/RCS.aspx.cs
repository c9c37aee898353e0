/*
 * Code-behind for a reseller page that adds nothing to ResellerBasePage; its load handler does no
 * work.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.Core.Services;
using Unity;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using System.Transactions;
using System.CodeDom;
using System.Web.UI.WebControls.WebParts;
using Resources;
using System.Web.UI.HtmlControls;

namespace QuadaVan.Reseller
{
    public class RCS : ResellerBasePage
    {
        /// <summary>
        /// The handler is empty, so the page's behaviour comes from ResellerBasePage and the
        /// markup.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
