using System;
using System.Collections.Generic;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Repositories;
using Zero.Core.Infrastructure;
using System.Web.UI.WebControls;
using Zero.Core.Model;
using Zero.DatabaseProvider;
using Unity;

namespace QuadaVan.BillPage
{
    public partial class LocationDetail : BasePage
    {
        protected List<TBillEntryInv> inventries = new List<TBillEntryInv>();
        protected long IDAB = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IDAB = commonInformation.GetSessionIDAB();
            long InvID = RequestHelper.GetLong("InvID", 0);
            DateTime date = RequestHelper.GetDateTime("date", DateTime.Now.Date);

            Label lbTitle = (Label)Page.Master.FindControl("lbTitle");
            lbTitle.Text = "Consignment In";
        }
    }
}
