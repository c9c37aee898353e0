/*
 * Removes an inventory line from a bill held in session and subtracts its amount from the linked
 * account line, then returns the recomputed bill totals as JSON. Both entry lists are read from
 * ICommonInformation and written back to it per business type, which defaults to invoice.
 */
using Zero.DatabaseProvider;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects.DataClasses;
using Unity;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Resources;

namespace QuadaVan.Ajax.DoBill
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteInvEntries : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            context.Response.ContentType = "text/plain";

            try
            {
                MessageJson returnjson = new MessageJson { Value = "Success", ControlName = "", Key = "" };

                long entryid = RequestHelper.GetLong("EntryID", 0);
                string moudle = RequestHelper.GetString("type", BusinessType.Invoice);
                long accountEntryid = 0;

                if (entryid > 0)
                {
                    List<BillEntryInv> inventoryentries = c.GetInventoryEntries(moudle);

                    // Walking backwards lets RemoveAt drop a match without shifting elements still
                    // to be visited. Every inventory line with the given EntryID is removed.
                    for (int i = inventoryentries.Count - 1; i >= 0; i--)
                    {
                        BillEntryInv item = inventoryentries[i];

                        if (item.EntryID == entryid)
                        {
                            accountEntryid = item.AccountEntryID;
                            List<BillEntryAccount> accountentries = c.GetAccountEntries(moudle);
                            BillEntryAccount accountitem = (from p in accountentries where p.EntryID == accountEntryid select p).FirstOrDefault();
                            // For example, an account line of 100 linked to an inventory line of
                            // 30 is left at 70.
                            accountitem.Amount -= item.Amount;
                            // The account list is written back for each matched line, before the
                            // inventory list is saved.
                            c.SetAccountEntries(moudle, accountentries);
                            inventoryentries.RemoveAt(i);
                        }
                    }

                    c.SetInventoryEntries(moudle, inventoryentries);
                }


                // accountEntryid stays 0 when no EntryID was given or nothing matched, and totals
                // are returned in either case.
                BillJson total = c.GetBillTotal("type", "rate", "gst", accountEntryid);
                context.Response.Write(Json.Get(new { Action = JsonCallBackType.Success, Value = total }));
            }
            catch (Exception ex)
            {
                // Errors come back as an Error action with the message wrapped in a MessageJson,
                // while success carries the totals.
                context.Response.Write(Json.Get(new { Action = JsonCallBackType.Error, Value = new MessageJson { Value = ex.Message, ControlName = "", Key = "" } }));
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
