/*
 * Builds the view model for a page that allocates inventory quantities by size, for the existing
 * size bill named by the ID query value or for a new one. Page_Load checks access, resolves
 * services, fills the bill header fields and picks a cutoff date. It loads inventories with size
 * totals and, when the request has no Date, keeps the bill's saved entries in session. Finally it
 * sums each inventory-and-size balance up to the cutoff into Model.BillEntries.
 */
using Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Unity;
using Zero.Core;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan
{
    namespace BillPage
    {
        public partial class SizeEdit : BasePage
        {
            private ICommonInformation commonInformation;
            private IInventoryService inventoryService;
            protected SizeBillModel Model;
            private ISystemProfileService systemProfileService;

            protected void Page_Load(object sender, EventArgs e)
            {
                commonInformation = Helper.getContainer().Resolve<CommonInformation>();
                commonInformation.CheckAccessReport(SubscribeType.FunctionZone);
                systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
                inventoryService = Helper.getContainer().Resolve<InventoryService>();


                // Every query below filters on this value, including the service calls, which
                // receive it as a parameter.
                var IDAB = commonInformation.GetSessionIDAB();
                var BillID = RequestHelper.GetLong("ID", 0);
                var cls = RequestHelper.GetString("cls", "");
                // Without a Date in the request, the cutoff is today.
                var date = RequestHelper.GetDateTime("Date", DateTime.Now.Date);

                var db = new Entities();
                Model = new SizeBillModel();
                Model.IDBill = BillID;
                Model.Date = DateTime.Now.Date;
                Model.BillStartDate = commonInformation.GetStartDate();
                Model.BillEndDate = commonInformation.GetEndDate();
                Model.Sizes = db.TSize.Where(c => c.FIDAB == IDAB).ToList();


                // The stored profile value becomes the number for a new bill; an existing bill's
                // FBillNo replaces it below.
                var systemProfile = systemProfileService.GetSystemProfile(IDAB, "AlLocationSize", BusinessItem.LastNo);
                if (systemProfile != null)
                {
                    Model.NO = systemProfile.Value;
                }
                if (BillID > 0)
                {
                    var model = db.TBillSize.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBillSize == BillID);
                    if (model != null)
                    {
                        Model.NO = model.FBillNo;
                        Model.Date = model.FDate;
                        // The cutoff is never earlier than the bill's own date, so a requested day
                        // 5 against a bill dated day 8 gives a cutoff of day 8.
                        if (model.FDate > date)
                        {
                            date = model.FDate;
                        }
                    }
                }

                // When the request carries a Date, inventories follow that cutoff and the session
                // entries are cleared. Otherwise this bill's saved entries go to session and
                // inventories follow the bill's date or today.
                if (!string.IsNullOrEmpty(Request["Date"]))
                {
                    Model.Inventories = inventoryService.GetInventoriesWithTotalSize(IDAB, date).ToList();
                    Model.Date = date;
                    Session["TBillSizeEntry"] = null;
                }
                else
                {

                    Session["TBillSizeEntry"] = db.TBillSizeEntry.Where(c => c.FIDAB == IDAB && c.FIDBillSize == BillID).ToList();
                    Model.Inventories = inventoryService.GetInventoriesWithTotalSize(IDAB, Model.Date).ToList();
                }

                var qentry = db.TBillSizeEntry.Where(c => c.FIDAB == IDAB);
                var qhead = db.TBillSize.Where(c => c.FIDAB == IDAB);
                // Each entry is group-joined to its header on FIDAB and bill id to take the bill
                // date. Entries from bills dated after the cutoff are dropped, and the rest are
                // grouped by inventory and size.
                var q = from entry in qentry
                        join heads in qhead
                        on new { k1 = entry.FIDAB, k2 = entry.FIDBillSize } equals new { k1 = heads.FIDAB, k2 = heads.FIDBillSize } into grp
                        select new { entry.FIDInv, entry.FIDSize, entry.FQty, entry.FInOut, grp.FirstOrDefault().FDate } into cc
                        where cc.FDate <= date
                        group cc by new { cc.FIDInv, cc.FIDSize } into g
                        select new
                        {
                            g.Key.FIDInv,
                            FIDLocation = g.Key.FIDSize,
                            FQty = g.Sum(c => c.FQty * c.FInOut),
                            FInOut = 1,
                        };
                // The size id comes back from FIDLocation into FIDSize.
                Model.BillEntries = new List<TBillSizeEntry>();
                foreach (var item in q)
                {
                    Model.BillEntries.Add(new TBillSizeEntry
                    {
                        FIDInv = item.FIDInv,
                        FIDSize = item.FIDLocation,
                        FQty = item.FQty,
                        FInOut = (short)item.FInOut,

                    });
                }
               

                // The master page has to hold a Label with id lbTitle.
                var lb2 = (Label)Page.Master.FindControl("lbTitle");
                lb2.Text = WebText.InventoryAllocationBySize;

            }
        }
    }
}
