using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Zero.DatabaseProvider;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// Saves an allocation by location: TBillLocation and its entries from Session TBillLocationEntry (SaveConsignmentInoutQtyLocation)
    /// </summary>
    public class SaveLocationBill : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            AllocationBill.Save<TConsignLocationEntry>(context, "TBillLocationEntry", "AlLocationLocation",
                (entity, IDAB, no, billID) => entity.TBillLocation.Any(c => c.FIDAB == IDAB && c.FBillNo == no && c.FIDBillLocation != billID),
                (entity, IDAB, billID, no, date, entries) =>
                {
                    TBillLocation head = entity.TBillLocation.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBillLocation == billID);
                    if (head == null)
                    {
                        entity.AddToTBillLocation(head = new TBillLocation { FIDAB = IDAB });
                    }
                    head.FBillNo = no;
                    head.FDate = date;
                    AllocationBill.Clear(entity, entity.TBillLocationEntry.Where(c => c.FIDAB == IDAB && c.FIDBillLocation == billID));
                    entries.ForEach(c => entity.AddToTBillLocationEntry(new TBillLocationEntry { FIDAB = IDAB, FIDBillLocation = head.FIDBillLocation, FIDInv = c.FIDInv, FIDLocation = c.FIDLocation, FIsConsignment = c.FIsConsignment, FInOut = c.FInOut, FQty = c.FQty }));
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
