/*
 * Prepares the model for the page that allocates inventory quantities by color: the account book's
 * colors, the bill number and date, the inventories with their color totals, and each item's net
 * quantity per color up to the working date. An existing bill, chosen by the ID parameter,
 * supplies its number and date. Without a Date parameter, its saved entries are loaded into
 * session; with one, that session list is cleared instead. Net quantities are summed over every
 * color bill of the account book dated on or before the working date, not only over this bill.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Transactions;
using System.Web.UI.WebControls;
using Unity;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.DatabaseProvider;
using System.Data.Entity.Core.Objects;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Zero.Core.Infrastructure;

namespace QuadaVan.BillPage
{
    public partial class ColorEdit : BasePage
    {
        #region 成员变量
        /// <summary>
        /// Resolved from the container at the start of Page_Load; none is set before that call.
        /// </summary>
        private ICommonInformation commonInformation;
        private IInventoryService inventoryService;
        /// <summary>
        /// Protected so the page markup can read the prepared values.
        /// </summary>
        protected ColorBillModel Model;
        private ISystemProfileService systemProfileService;
        #endregion
        #region 开始点
        /// <summary>
        /// 开始点
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            commonInformation.CheckAccessReport(SubscribeType.FunctionZone);

            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            inventoryService = Helper.getContainer().Resolve<InventoryService>();

            long IDAB = commonInformation.GetSessionIDAB();

            long BillID = RequestHelper.GetLong("ID",0);
            string cls = RequestHelper.GetString("cls", "");

            // The working date defaults to today when no Date parameter is given, and may be moved
            // later below.
            DateTime date = RequestHelper.GetDateTime("Date", DateTime.Now.Date);
            Entities context = new Entities();
            Model = new ColorBillModel();
            Model.IDBill = BillID;
            Model.Date = DateTime.Now.Date;
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();

            Model.Colors = context.TColor.Where(c => c.FIDAB == IDAB).ToList();
            // The last number stored in the system profile seeds Model.NO for a new bill; an
            // existing bill overwrites it below.
            SystemProfile profile = systemProfileService.GetSystemProfile(IDAB, "AlLocationColor",
                   BusinessItem.LastNo);
            if (profile != null)
            {
                Model.NO = profile.Value;
            }
            if (BillID > 0)
            {
                TBillColor TBill = context.TBillColor.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBillColor == BillID);
                if (TBill != null)
                {
                    Model.NO = TBill.FBillNo;
                    Model.Date = TBill.FDate;
                    // Moving the working date forward to the bill's own date keeps this bill's
                    // entries inside the totals; a requested day 1 and a bill dated day 5 give
                    // totals up to day 5.
                    if (TBill.FDate > date)
                    {
                        date = TBill.FDate;
                    }
                    
                }

            }
            // A Date parameter makes inventories load for that date and sets the session entry
            // list to null.
            if (!string.IsNullOrEmpty(Request["Date"]))
            {
                Model.Inventories =
                   inventoryService.GetInventoriesWithTotalColor(IDAB, date).ToList();
                Model.Date = date;
                Session["TBillColorEntry"] = null;
            }
            else
            {
                // Otherwise this bill's saved entries go to session; with ID 0 the query matches
                // only rows whose bill id is 0.
                Session["TBillColorEntry"] = context.TBillColorEntry.Where(c => c.FIDAB == IDAB && c.FIDBillColor == BillID).ToList();

                Model.Inventories = inventoryService.GetInventoriesWithTotalColor(IDAB, Model.Date).ToList();

            }

            // A group join attaches each entry's bill header; heads holds the matching headers and
            // the first one supplies the date used for the cutoff.
            var q = from a in context.TBillColorEntry
                    where a.FIDAB == IDAB
                    join b in context.TBillColor.Where(c => c.FIDAB == IDAB) on new { k1 = a.FIDAB, k2 = a.FIDBillColor } equals new { k1 = b.FIDAB, k2 = b.FIDBillColor }
                    into heads
                    select new
                    {
                        FIDInv = a.FIDInv,
                        FIDColor = a.FIDColor,
                        FQty = a.FQty,
                        FInOut = a.FInOut,
                        FDate = heads.FirstOrDefault().FDate
                    };

            // Example: for one item and color, an entry of 10 with FInOut 1 and one of 4 with
            // FInOut -1 sum to 10 - 4 = 6.
            var p = from c in q
                    where c.FDate <= date
                    group c by new { c.FIDInv, c.FIDColor }
                        into g
                        select new
                        {
                            FIDInv = g.Key.FIDInv,
                            FIDLocation = g.Key.FIDColor,
                            FQty = g.Sum(c => c.FQty * c.FInOut),
                            FInOut = 1
                        };
            // Rebuilt on every load; the query runs when the foreach enumerates it, and each row's
            // FInOut is fixed at 1 because FQty is already net.
            Model.BillEntries = new List<TBillColorEntry>();
            foreach (var a in p)
            {
                Model.BillEntries.Add(new TBillColorEntry()
                      {
                          FIDInv = a.FIDInv,
                          FIDColor = a.FIDLocation,
                          FQty = a.FQty,
                          FInOut = 1
                      });
            }
            // The title label is looked up on the master page, and the cast assumes the control
            // found is a Label.
            Label lbTitle = (Label)this.Page.Master.FindControl("lbTitle");

            lbTitle.Text = Resources.WebText.InventoryAllocationByColor;

        }
        #endregion
    }
}
