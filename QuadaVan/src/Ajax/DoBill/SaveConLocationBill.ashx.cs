using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Zero.DatabaseProvider;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// Saves an allocation by consignment location: TConsignLocation, its entries from Session TBillLocationEntry (SaveConsignmentInoutQtyLocation) and their totals by stock item and location
    /// </summary>
    public class SaveConLocationBill : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            AllocationBill.Save<TConsignLocationEntry>(context, "TBillLocationEntry", "AlLocationConLocation",
                (entity, IDAB, no, billID) => entity.TConsignLocation.Any(c => c.FIDAB == IDAB && c.FBillNo == no && c.FIDBillLocation != billID),
                (entity, IDAB, billID, no, date, entries) =>
                {
                    TConsignLocation head = entity.TConsignLocation.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBillLocation == billID);
                    if (head == null)
                    {
                        entity.AddToTConsignLocation(head = new TConsignLocation { FIDAB = IDAB });
                    }
                    head.FBillNo = no;
                    head.FDate = date;
                    AllocationBill.Clear(entity, entity.TConsignLocationEntry.Where(c => c.FIDAB == IDAB && c.FIDBillLocation == billID));
                    AllocationBill.Clear(entity, entity.TConsignLocationTotal.Where(c => c.FIDAB == IDAB && c.FIDBillLocation == billID));
                    foreach (var total in entries.GroupBy(c => new { c.FIDInv, c.FIDLocation }).Select(g => new { g.Key, qty = g.Sum(c => c.FQty * c.FInOut) }))
                    {
                        entity.AddToTConsignLocationTotal(new TConsignLocationTotal { FIDAB = IDAB, FIDBillLocation = head.FIDBillLocation, FIDInv = total.Key.FIDInv, FIDLocation = total.Key.FIDLocation, FInOut = (short)(total.qty < 0 ? -1 : 1), FQty = System.Math.Abs(total.qty) });
                    }
                    entries.ForEach(c => entity.AddToTConsignLocationEntry(new TConsignLocationEntry { FIDAB = IDAB, FIDBillLocation = head.FIDBillLocation, FIDInv = c.FIDInv, FIDLocation = c.FIDLocation, FIsConsignment = c.FIsConsignment, FInOut = c.FInOut, FQty = c.FQty }));
                    return head.FIDBillLocation != billID;
                },
                (inv, id) => inv.FIDLocation = id);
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
