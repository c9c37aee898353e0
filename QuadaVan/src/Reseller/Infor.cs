namespace QuadaVan.Reseller
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using Unity;
    using Resources;
    using System.Web.UI.WebControls;
    using System.Web.Security;
    using rs = Resources;
    using System.Data.SqlClient;
    using Zero.WebHelper;


    public partial class Infor : ResellerBasePage
    {
        /// <summary>
        /// 	<para>This method is used to load the page.	</para>
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
