using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Zero.DatabaseProvider;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// Saves an allocation by category: TBillCategory and its entries from Session TBillCategoryEntry (SaveInoutQtyCategory)
    /// </summary>
    public class SaveCategoryBill : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            AllocationBill.Save<TBillCategoryEntry>(context, "TBillCategoryEntry", "AlLocationCate",
                (entity, IDAB, no, billID) => entity.TBillCategory.Any(c => c.FIDAB == IDAB && c.FBillNo == no && c.FIDBillCategory != billID),
                (entity, IDAB, billID, no, date, entries) =>
                {
                    TBillCategory head = entity.TBillCategory.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBillCategory == billID);
                    if (head == null)
                    {
                        entity.AddToTBillCategory(head = new TBillCategory { FIDAB = IDAB });
                    }
                    head.FBillNo = no;
                    head.FDate = date;
                    AllocationBill.Clear(entity, entity.TBillCategoryEntry.Where(c => c.FIDAB == IDAB && c.FIDBillCategory == billID));
                    entries.ForEach(c => entity.AddToTBillCategoryEntry(new TBillCategoryEntry { FIDAB = IDAB, FIDBillCategory = head.FIDBillCategory, FIDInv = c.FIDInv, FIDCategory = c.FIDCategory, FInOut = c.FInOut, FQty = c.FQty }));
                    return head.FIDBillCategory != billID;
                },
                (inv, id) => inv.FIDCategory = id);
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
