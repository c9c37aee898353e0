/*
 * Builds the view model for a page that allocates inventory to categories on a bill. It checks the
 * function-zone subscription, then fills in the bill number, dates, categories, inventory lists
 * and net per-category quantities from the request and stored data. The query-string ID selects an
 * existing bill, and Date, when supplied, sets the cut-off for the inventory totals and the
 * cumulative quantities. The session key TBillCategoryEntry holds the bill's stored lines only
 * when no Date is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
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
    public partial class CategoryEdit : BasePage
    {
        private ICommonInformation commonInformation;
        private IInventoryService inventoryService;
        private ICategoryService categoryService;
        protected CategoryBillModel Model;

        private ISystemProfileService systemProfileService;

        protected void Page_Load(object sender, EventArgs e)
        {
            //检查权限 功能
            commonInformation =
                Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            // The access check runs before any service resolves data for the account.
            commonInformation.CheckAccessReport(SubscribeType.FunctionZone);
            systemProfileService =
                Zero.WebHelper.Helper.getContainer().Resolve<SystemProfileService>();
            inventoryService = Zero.WebHelper.Helper.getContainer().Resolve<InventoryService>();
            categoryService = Zero.WebHelper.Helper.getContainer().Resolve<ICategoryService>();
            var IDAB = commonInformation.GetSessionIDAB();
            var BillID = RequestHelper.GetLong("ID", 0L);
            var cls = RequestHelper.GetString("cls","");
            // Defaults to today when Date is absent; this value is still the cut-off for the
            // cumulative query further down.
            var date = RequestHelper.GetDateTime("Date", DateTime.Now.Date);
            var entities = new Entities();

            Model = new CategoryBillModel();
            Model.IDBill = BillID;
            Model.Date = DateTime.Now.Date;
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            Model.Categorys = categoryService.GetList(IDAB).ToList();
            // A new bill's number comes from the account's stored last-number profile entry, and
            // stays unset when no profile row exists.
            SystemProfile systemProfile = systemProfileService.GetSystemProfile(IDAB,"AlLocationCate", BusinessItem.LastNo);
            if(systemProfile!=null)
                Model.NO = systemProfile.Value;
            if (BillID > 0)
            {
                //single
                var head= entities.TBillCategory.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBillCategory == BillID);
                if (head != null)
                {
                    Model.NO = head.FBillNo;
                    Model.Date = head.FDate;
                    // This keeps the cut-off from falling before the bill's own date: a requested
                    // date earlier than the head date is moved forward to the head date.
                    if (head != null && head.FDate > date)
                    {
                        date = head.FDate;
                    }
                }
            }
            // Request["Date"] is tested directly because date always has a value. With Date, the
            // lists use date, which may have been moved forward, and the session entries are
            // cleared. Without Date, the session gets the bill's stored lines and the lists use
            // Model.Date, which is the head date or today.
            if (!string.IsNullOrEmpty(Request["Date"]))
            {
                Model.Inventories = inventoryService.GetInventoriesWithTotalCategory(IDAB, date).ToList();
                Model.ConsignmentInventories = inventoryService.GetInventoriesConsignmentWithTotalCategory(IDAB, BillID, date).ToList();
                Model.Date = date;
                Session["TBillCategoryEntry"] = null;
            }
            else
            {
                Session["TBillCategoryEntry"] = entities.TBillCategoryEntry.Where(c => c.FIDAB == IDAB && c.FIDBillCategory == BillID).ToList();
                Model.Inventories = inventoryService.GetInventoriesWithTotalCategory(IDAB, Model.Date).ToList();
                Model.ConsignmentInventories = inventoryService.GetInventoriesConsignmentWithTotalCategory(IDAB, BillID, Model.Date).ToList();
            }

            //已经录入的
            var q =
                entities.TBillCategoryEntry.Where(c => c.FIDAB == IDAB).GroupJoin(entities.TBillCategory.Where(c => c.FIDAB == IDAB),
                    a => new {k1 = a.FIDAB, k2 = a.FIDBillCategory},
                    b => new {k1 = b.FIDAB, k2 = b.FIDBillCategory},
                    (entry, heads) => new
                    {
                        FIDInv = entry.FIDInv,
                        FIDCategory = entry.FIDCategory,
                        FQty = entry.FQty,
                        FInOut = entry.FInOut,
                        FDate = heads.FirstOrDefault().FDate,

                    }).Where(c => c.FDate <= date);
            // Nets each inventory and category pair over entries from every bill of the account
            // dated on or before date. For example, quantities 5 with FInOut 1 and 2 with FInOut
            // -1 give 3.
            var x= q.GroupBy(p => new { FIDInv=p.FIDInv,FIDCategory= p.FIDCategory }).
                Select(g =>new
                {
                    FIDInv=g.Key.FIDInv,
                    FIDLocation=g.Key.FIDCategory,
                    FQty=g.Sum(c=>c.FQty*c.FInOut),
                    FInOut=1
                });
            // Each net row is stored with FInOut 1, so the sign is carried by FQty, which can be
            // negative.
            Model.BillEntries = new List<TBillCategoryEntry>();
            foreach (var B in x)
            {
                Model.BillEntries.Add(new TBillCategoryEntry() {FIDInv = B.FIDInv,FIDCategory = B.FIDLocation,FQty = B.FQty,FInOut = 1});
            }
            // FindControl returns null if the master page has no lbTitle control, and setting Text
            // would then throw.
            Label lbT =(Label) this.Page.Master.FindControl("lbTitle");
            lbT.Text =WebText.InventoryAllocationByCategory;
        }
    }
}
