/*
 * Exposes the IsWebSite flag to the markup, and when the CPA value read from the request is not
 * empty it loads the TAccountBookCPA row whose FNO matches into Model, which otherwise stays null.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Unity;
using Zero.DatabaseProvider;
using Zero.WebHelper;
namespace QuadaVan.Main
{
    public partial class google : BaseWebPage
    {

        protected bool IsWebSite;
        protected TAccountBookCPA Model;
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IsWebSite = commonInformation.IsWebSite();
            string CPANO = RequestHelper.GetString("CPA", "");
            // An empty CPA value skips the database query entirely.
            if (CPANO != "")
            {
                Entities entities = new Entities();
                Model = entities.TAccountBookCPA.FirstOrDefault(c => c.FNO == CPANO);
            }
        }
    }
}
