/*
 * Deletes one account line from the bill being edited in session state, together with every
 * inventory line linked to it, and replies with a bill total as JSON. The account and inventory
 * lists are read through the resolved common-information object, keyed by the bill type from the
 * request, and written back to it. A missing or non-positive EntryID skips the deletion but still
 * returns the total. Any exception is returned as error JSON carrying the exception message.
 */
using System;
using System.Web;
using System.Web.Services;
using Zero.Core.Model;
using Zero.WebHelper;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Transactions;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    ///　删除BillAccount
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteAcctEntries : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            try
            {
                long EntryID = RequestHelper.GetLong("EntryID", 0);

                if (EntryID > 0)
                {
                    string type = RequestHelper.GetString("type", BusinessType.Invoice);
                    List<BillEntryAccount> BillAccountEntries = commonInformation.GetAccountEntries(type);
                    // Only the first entry with a matching ID is removed. Any further entries with
                    // the same ID stay in the list.
                    IEnumerable<BillEntryAccount> readyRemove = BillAccountEntries.Where(e => e.EntryID == EntryID);
                    if (readyRemove.Count() > 0)
                    {
                        BillEntryAccount en = readyRemove.First();
                        BillAccountEntries.Remove(en);
                        // The shortened list is stored back, so the removal is seen by later
                        // requests in the same session.
                        commonInformation.SetAccountEntries(type, BillAccountEntries);

                        //如果有存货，也要把存货一起删除
                        List<BillEntryInv> invEntries = commonInformation.GetInventoryEntries(type);
                        // The loop walks backwards so that RemoveAt never shifts an index still to
                        // be visited. With lines A, B, C where A and B match, index 1 and then
                        // index 0 are removed, and nothing is skipped.
                        int intCount = invEntries.Count - 1;
                        for (; intCount >= 0; intCount--)
                        {
                            if (invEntries[intCount].AccountEntryID == EntryID)
                            {
                                invEntries.RemoveAt(intCount);
                            }
                        }
                        commonInformation.SetInventoryEntries(type, invEntries);
                    }

                }
                // This runs whether or not anything was deleted, so the response always carries a
                // total.
                var bt = commonInformation.GetBillTotal("type", "rate", "gst", EntryID);
                context.Response.Write(Json.Get(new { success = JsonCallBackType.Success, data = bt }));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(new
                {
                    success = JsonCallBackType.Error,
                    data = new MessageJson
                    {
                        Key = "",
                        ControlName = "",
                        Value = ex.Message
                    }
                }));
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
