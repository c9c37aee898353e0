using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Unity;
using Resources;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.BillPage
{
    /// <summary>
    /// Allocation of own and consignment stock to locations (TConsignLocation), in CategoryEdit's shape: the pages
    /// ConsignmentLocationEdit, ConLocationEdit, ConInLocationEdit and ConOutLocationEdit of Bill/AllList. The quantities
    /// go through SaveConsignmentInoutQtyLocation into Session TBillLocationEntry.
    /// </summary>
    public partial class ConsignmentLocationEdit : BasePage
    {
        protected ConsignLocationBillModel Model;
        //寄售进货 by stock item and location at the date
        protected List<ConsignInSum> ConsignIn;

        // Bill/LocationEdit keeps its bills in TBillLocation
        protected virtual bool Plain
        {
            get { return false; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            commonInformation.CheckAccessReport(SubscribeType.FunctionZone);
            ISystemProfileService systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            IInventoryService inventoryService = Helper.getContainer().Resolve<InventoryService>();
            var IDAB = commonInformation.GetSessionIDAB();
            var BillID = RequestHelper.GetLong("ID", 0L);
            var date = RequestHelper.GetDateTime("Date", DateTime.Now.Date);
            var entities = new Entities();

            Model = new ConsignLocationBillModel();
            Model.IDBill = BillID;
            Model.Date = DateTime.Now.Date;
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            Model.Locations = Helper.getContainer().Resolve<LocationService>().GetList(IDAB).ToList();
            SystemProfile systemProfile = systemProfileService.GetSystemProfile(IDAB, Plain ? "AlLocationLocation" : "AlLocationConLocation", BusinessItem.LastNo);
            if (systemProfile != null)
                Model.NO = systemProfile.Value;

            //the company's entries with their bills' number and date
            var entries = Plain
                ? (from a in entities.TBillLocationEntry.Where(c => c.FIDAB == IDAB)
                   join b in entities.TBillLocation on a.FIDBillLocation equals b.FIDBillLocation
                   select new { a.FIDBillLocation, a.FIDInv, a.FIDLocation, a.FIsConsignment, a.FInOut, a.FQty, b.FBillNo, b.FDate }).ToList()
                : (from a in entities.TConsignLocationEntry.Where(c => c.FIDAB == IDAB)
                   join b in entities.TConsignLocation on a.FIDBillLocation equals b.FIDBillLocation
                   select new { a.FIDBillLocation, a.FIDInv, a.FIDLocation, a.FIsConsignment, a.FInOut, a.FQty, b.FBillNo, b.FDate }).ToList();
            var head = entries.FirstOrDefault(c => c.FIDBillLocation == BillID);
            if (head != null)
            {
                Model.NO = head.FBillNo;
                Model.Date = head.FDate;
                if (head.FDate > date)
                {
                    date = head.FDate;
                }
            }
            if (!string.IsNullOrEmpty(Request["Date"]))
            {
                Model.Date = date;
                Session["TBillLocationEntry"] = null;
            }
            else
            {
                Session["TBillLocationEntry"] = entries.Where(c => c.FIDBillLocation == BillID).Select(c => new TConsignLocationEntry
                {
                    FIDAB = IDAB, FIDBillLocation = BillID, FIDInv = c.FIDInv, FIDLocation = c.FIDLocation, FIsConsignment = c.FIsConsignment, FInOut = c.FInOut, FQty = c.FQty
                }).ToList();
            }
            Model.Inventories = inventoryService.GetInventoriesWithTotal(IDAB, Model.Date).ToList();
            Model.ConsignmentInventories = inventoryService.GetInventoriesConsignmentWithTotal(IDAB, BillID, Model.Date).ToList();

            //已经录入的
            Model.BillEntries = entries.Where(c => c.FDate <= date).GroupBy(c => new { c.FIDInv, c.FIDLocation, c.FIsConsignment }).Select(g => new TConsignLocationEntry
            {
                FIDInv = g.Key.FIDInv, FIDLocation = g.Key.FIDLocation, FIsConsignment = g.Key.FIsConsignment, FQty = g.Sum(c => c.FQty * c.FInOut), FInOut = 1
            }).ToList();
            ConsignIn = entities.TBillEntryInv.Where(c => c.FIDAB == IDAB && c.FIsConsignment == 1 && c.FDate <= date)
                .GroupBy(c => new { c.FIDInv, c.FIDLocation }).Select(g => new { g.Key.FIDInv, g.Key.FIDLocation, sum = g.Sum(c => c.FQty * c.FInout) }).ToList()
                .Select(c => new ConsignInSum { idInv = c.FIDInv, idLoc = c.FIDLocation, sum = c.sum }).ToList();

            Label lbT = (Label)this.Page.Master.FindControl("lbTitle");
            lbT.Text = WebText.InventoryAllocationByLocation;
        }
    }

    /// <summary>
    /// Allocation to locations kept in TBillLocation (Bill/AllList?type=Location)
    /// </summary>
    public class LocationEdit : ConsignmentLocationEdit
    {
        protected override bool Plain
        {
            get { return true; }
        }
    }
}
