/*
 * Code-behind for the user summary page; it inherits BasePage, and its load handler does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using Unity;
using Zero.Core.Model;

namespace QuadaVan.Sub
{
    /// <summary>
    /// 用户管理统计
    /// </summary>
    public class UserSummary : BasePage
    {
        /// <summary>
        /// The handler is empty, so any page logic lives in BasePage or the markup.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
