/*
 * Builds one goods-movement report row for a single bill entry, reading from the entities context
 * and keeping every lookup within one account book. The entry supplies the item id, date and bill
 * number, and the item, its category and the entry's location add descriptive fields. The quantity
 * before the entry is the signed sum of all earlier entries for the same item. The quantity after
 * adds this entry's signed quantity to that sum.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

#endregion

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        /// <summary>
        /// Get information for GRNGDND report blase
        /// </summary>
        /// <param name="IDAB">Id of account book</param>
        /// <param name="entryID">Id of entry</param>
        public GRNGDNEntry GetGRNGDN(long IDAB, long entryID)
        {
            // Stays null when no entry matches both ids, so callers must handle a null report.
            GRNGDNEntry result = null;
            
            TBillEntryInv billEntryInv;
            
            billEntryInv = entities.TBillEntryInv.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBillEntryInv == entryID);
            
            if (billEntryInv != null)
            {
                result = new GRNGDNEntry();
                
                result.InvID = billEntryInv.FIDInv;
                result.Date = billEntryInv.FDate;
                result.BillNO = billEntryInv.FNoBill;
                
                // Decides which earlier entries count towards the opening balance; it stays false
                // when the inventory item isn't found.
                bool isSameLocation = false;
                
                TInventory inv;
                
                inv = entities.TInventory.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDInv == result.InvID);
                
                if (inv != null)
                {
                    result.MinQty = inv.FMinQty;
                    result.Unit = inv.FUnit.ToString();
                    result.InvNo = inv.FNO;
                    result.InvName = inv.FName;
                    result.InvDesc1 = inv.FColour;
                    result.InvDesc2 = inv.FSize;
                    result.Status = inv.FStatus;
                    
                    TCategory cat;
                    
                    // The category and location names are left unset when no matching row exists
                    // in this account book.
                    cat = entities.TCategory.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDCategory == inv.FIDCategory);
                    
                    if (cat != null)
                    {
                        result.Category = cat.FName;
                    }
                    
                    TLocation location;
                    
                    location = entities.TLocation.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDLocation == billEntryInv.FIDLocation);
                    
                    if (location != null)
                    {
                        result.Location = location.FName;
                    }
                    
                    // When the entry is booked at the item's own location, entries with location 0
                    // are also counted as belonging to that location.
                    if (inv.FIDLocation == billEntryInv.FIDLocation)
                    {
                        isSameLocation = true;
                    }
                }
                
                List<TBillEntryInv> entries = null;
                
                if (isSameLocation)
                {
                    // An entry counts as earlier if it has an earlier date, or the same date and a
                    // smaller entry id. Entries on one day are therefore ordered by id, and the
                    // current entry itself is excluded.
                    entries = entities.TBillEntryInv.Where(c => c.FIDAB == IDAB && c.FIDInv == result.InvID 
                                                                && (c.FIDLocation == billEntryInv.FIDLocation || c.FIDLocation == 0)
                                                                            && (c.FDate < billEntryInv.FDate ||
                                                                                (c.FDate == billEntryInv.FDate
                                                                                 && c.FIDBillEntryInv <
                                                                                 billEntryInv.FIDBillEntryInv))).ToList();
                }
                else
                {
                    // Only entries at exactly the entry's location count here; entries with
                    // location 0 are left out.
                    entries = entities.TBillEntryInv.Where(c => c.FIDAB == IDAB && c.FIDInv == result.InvID 
                                                                && c.FIDLocation == billEntryInv.FIDLocation
                                                                            && (c.FDate < billEntryInv.FDate ||
                                                                                (c.FDate == billEntryInv.FDate
                                                                                 && c.FIDBillEntryInv <
                                                                                 billEntryInv.FIDBillEntryInv))).ToList();
                }
                
                // Each entry's quantity is multiplied by its FInout factor. For example, earlier
                // entries of 10 with factor 1 and 3 with factor -1 give 7, and an empty list gives
                // 0.
                if (entries != null && entries.Count() > 0)
                {
                    result.BeforeQty = entries.Sum(c => c.FQty * c.FInout);
                }
                else
                {
                    result.BeforeQty = 0;
                }
                
                result.Qty = billEntryInv.FQty;
                // Continuing the example, a current quantity of 4 with factor -1 gives an after
                // quantity of 3, while Qty itself keeps the raw stored value.
                result.AfterQty = result.BeforeQty + result.Qty * billEntryInv.FInout;
            }
            
            return result;
        }
    }
}
