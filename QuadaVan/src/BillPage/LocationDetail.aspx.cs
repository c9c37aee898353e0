/*
 * Loads, for the page's markup, the consignment rows of one inventory item within the session's
 * IDAB that are dated on or before a given day, oldest first, and sets the master page title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
            // The rows must match IDAB and InvID, have FIsConsignment equal to 1, and have FDate
            // up to the cutoff; a missing InvID reads as 0, and a missing date gives today at
            // midnight as the cutoff.
            inventries = new Entities().TBillEntryInv.Where(c => c.FIDAB == IDAB && c.FIDInv == InvID && c.FIsConsignment == 1 && c.FDate <= date).OrderBy(c => c.FDate).ToList();

            Label lbTitle = (Label)Page.Master.FindControl("lbTitle");
            lbTitle.Text = "Consignment In";
        }
    }
}
