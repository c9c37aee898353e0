using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Zero.DatabaseProvider;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// Saves an allocation by colour: TBillColor and its entries from Session TBillColorEntry (SaveInoutQtyColor)
    /// </summary>
    public class SaveColorBill : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            AllocationBill.Save<TBillColorEntry>(context, "TBillColorEntry", "AlLocationColor",
                (entity, IDAB, no, billID) => entity.TBillColor.Any(c => c.FIDAB == IDAB && c.FBillNo == no && c.FIDBillColor != billID),
                (entity, IDAB, billID, no, date, entries) =>
                {
                    TBillColor head = entity.TBillColor.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBillColor == billID);
                    if (head == null)
                    {
                        entity.AddToTBillColor(head = new TBillColor { FIDAB = IDAB });
                    }
                    head.FBillNo = no;
                    head.FDate = date;
                    AllocationBill.Clear(entity, entity.TBillColorEntry.Where(c => c.FIDAB == IDAB && c.FIDBillColor == billID));
                    entries.ForEach(c => entity.AddToTBillColorEntry(new TBillColorEntry { FIDAB = IDAB, FIDBillColor = head.FIDBillColor, FIDInv = c.FIDInv, FIDColor = c.FIDColor, FInOut = c.FInOut, FQty = c.FQty }));
                    return head.FIDBillColor != billID;
                },
                (inv, id) => inv.FIDColor = id);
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
