/*
 * Returns, as grid JSON, the inventory lines of the session bill that belong to one account line,
 * identified by itemEntryID. The bill's inventory list comes from the common-information object by
 * bill type and is filtered by AccountEntryID. A missing or non-positive itemEntryID writes an
 * empty response. GetJsonByList then turns each line into a row, looking up the item through the
 * inventory service and the location and supplier names through a database context, all scoped by
 * the session's IDAB.
 */
using System;
using System.Web;
using System.Web.Services;
using Zero.WebHelper;
using System.Collections;
using Zero.Core.Model;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Transactions;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// 明细账信息列表
    /// </summary>
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [WebService(Namespace = "http://tempuri.org/")]
    public class GetInvEntries : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// This field and the next are resolved at the start of each request. GetJsonByList depends
        /// on both being set.
        /// </summary>
        private ICommonInformation commonInformation;
        private IInventoryService inventoryService;
        public void ProcessRequest(HttpContext context)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            inventoryService = Helper.getContainer().Resolve<InventoryService>();
            context.Response.ContentType = "text/plain";
            string type = RequestHelper.GetString("type", BusinessType.Invoice);

            long accountEntryID = RequestHelper.GetLong("itemEntryID", (long)0);

            List<BillEntryInv> BillAccountEntries = commonInformation.GetInventoryEntries(type);

            if (accountEntryID > 0)
            {
                BillAccountEntries = BillAccountEntries.Where(c => c.AccountEntryID == accountEntryID).ToList();
            }
            else
            {
                // Without an account line ID nothing is returned, so inventory lines are only ever
                // listed per account line.
                context.Response.Write("");
                return;
            }
            string strJson = GetJsonByList(BillAccountEntries);
            context.Response.Write(strJson);
        }
        /// <summary>
        /// An empty list yields a plain empty string here, not JSON.
        /// </summary>
        private string GetJsonByList(List<BillEntryInv> BillAccountEntries)
        {
            if (BillAccountEntries.Count <= 0)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            decimal amountTotal = 0;
            List<JsonRow> AccountRows = new List<JsonRow>();
            JsonRow row = null;

            int i = 1;
            long IDAB = commonInformation.GetSessionIDAB();
            // A single database context serves every lookup in the loop and is disposed once the
            // loop ends.
            using (Zero.DatabaseProvider.Entities efmodel = new Zero.DatabaseProvider.Entities())
            {
                foreach (var entry in BillAccountEntries.OrderBy(q => q.EntryID))
                {
                    row = new JsonRow();
                    row.id = entry.EntryID.ToString();
                    row.cell = new ArrayList();
                    // The columns are: blank, item number and name, location name, consignment
                    // Yes/No, Desc, DisAmount, Discount, Price, Qty, Amount, two blanks, EntryID,
                    // AccountEntryID, RefNo, SettleType, IDInv, IDSupplier, supplier number and
                    // name, IDLocation and IDOrderEntryInv. That makes 21 cells, and the reader of
                    // the response depends on their positions.
                    row.cell.Add("");

                    var q = inventoryService.GetInventory(IDAB, entry.IDInv);

                    row.cell.Add(q.NO + " " + q.Name);
                    // The location is matched on the session IDAB as well as its ID. When there is
                    // no match, the cell is left blank so that later columns keep their positions.
                    var location = efmodel.TLocation.Where(c => c.FIDAB == IDAB && c.FIDLocation == entry.IDLocation).FirstOrDefault();
                    if (location != null)
                    {
                        row.cell.Add(location.FName);
                    }
                    else
                    {
                        row.cell.Add("");
                    }
                    // Only the value 1 counts as consignment; any other value shows No.
                    if (entry.IsConsignment == 1)
                    {
                        row.cell.Add("Yes");
                    }
                    else
                    {
                        row.cell.Add("No");
                    }
                    row.cell.Add(entry.Desc);
                    row.cell.Add(entry.DisAmount);
                    row.cell.Add(entry.Discount);
                    row.cell.Add(entry.Price);
                    row.cell.Add(entry.Qty);
                    row.cell.Add(entry.Amount);
                    row.cell.Add("");
                    row.cell.Add("");
                    row.cell.Add(entry.EntryID.ToString());
                    row.cell.Add(entry.AccountEntryID.ToString());
                    row.cell.Add(entry.RefNo);
                    row.cell.Add(entry.SettleType);
                    row.cell.Add(entry.IDInv);
                    row.cell.Add(entry.IDSupplier);
                    // The supplier is matched the same way as the location, and a missing supplier
                    // gives a blank name cell.
                    var supplier = efmodel.TBusinessEntity.Where(c => c.FIDAB == IDAB && c.FIDBE == entry.IDSupplier).FirstOrDefault();
                    if (supplier != null)
                    {
                        row.cell.Add(supplier.FNO + " " + supplier.FName);
                    }
                    else
                    {
                        row.cell.Add("");
                    }
                    row.cell.Add(entry.IDLocation);
                    row.cell.Add(entry.IDOrderEntryInv);
                    AccountRows.Add(row);
                    i++;
                    // The Amount total over all rows goes into userdata, for example 30 + 20 = 50.
                    amountTotal = amountTotal + entry.Amount;
                }
            }
             
            if (AccountRows.Count > 0)
            {
                return Json.Get(new
                {
                    total = BillAccountEntries.Count,
                    page = 1,
                    records = 1,
                    rows = AccountRows,
                    userdata = new
                    {
                        Amount = amountTotal
                    }
                });
            }
            else
            {
                return Json.Get(new
                {
                    total = BillAccountEntries.Count,
                    page = 1,
                    records = 1,
                    rows = "[]",
                    userdata = new
                    {
                        Amount = amountTotal
                    }
                });
            }

        }
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
