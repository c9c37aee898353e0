/*
 * Builds a stocktake report for one account: it calls SetCost first, then nets each inventory
 * item's bill-entry quantities and costs up to a cut-off date. Each item is enriched with its
 * category and location names and filtered by number range, category and location. After the query
 * runs, each entry's Cost is replaced by its quantity times the unit cost of the item's latest
 * inbound entry. The queries are composed lazily and only run at ToList and in the per-entry
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        /// <summary>
        /// Empty strings, "All" or the other listed sentinel values disable the noFrom, noTo,
        /// category and location filters; pass DateTime.MaxValue for dateTo to include every bill
        /// entry.
        /// </summary>
        public List<StocktakeReportEntry> GetStocktakeReport(long IDAB, 
            DateTime dateTo, string noFrom, string noTo, string category, string location)
        {
            // calc cost
            SetCost(IDAB);

            List<StocktakeReportEntry> entries = new List<StocktakeReportEntry>(); 

            // get invs-cate
            var aggInvCate = from dbInvs in entities.TInventory
                             where dbInvs.FIDAB == IDAB
                             join dbCate in entities.TCategory.Where(c => c.FIDAB == IDAB) on
                             new
                             {
                                 // The join matches on account and category together, and the into
                                 // clause makes it a group join, so items with no matching
                                 // category are kept.
                                 d1 = dbInvs.FIDAB,
                                 d2 = dbInvs.FIDCategory
                             } equals
                             new
                             {
                                 d1 = dbCate.FIDAB,
                                 d2 = dbCate.FIDCategory
                             }
                             into dbCates
                             select new
                         {
                             // Category is null when no category row matched, so later name
                             // lookups depend on how the query provider handles null navigation.
                             FIDInv = dbInvs.FIDInv,
                             FIDAB = dbInvs.FIDAB,
                             FNO = dbInvs.FNO,
                             FName = dbInvs.FName,
                             FMinQty = dbInvs.FMinQty,
                             FIDCategory = dbInvs.FIDCategory,
                             Category = dbCates.FirstOrDefault(),
                             FIDLocation = dbInvs.FIDLocation
                         };

            // get info-invs-cate-location
            var aggInvCateLoca = from dbInvs in aggInvCate
                                 join dbLoca in entities.TLocation.Where(c => c.FIDAB == IDAB) on
                             new
                             {
                                 // Same group-join pattern on account and location, keeping items
                                 // without a location.
                                 d1 = dbInvs.FIDAB,
                                 d2 = dbInvs.FIDLocation
                             } equals
                             new
                             {
                                 d1 = dbLoca.FIDAB,
                                 d2 = dbLoca.FIDLocation
                             }
                             into dbLocas
                             select new
                         {
                             FIDInv = dbInvs.FIDInv,
                             FIDAB = dbInvs.FIDAB,
                             FInvNO = dbInvs.FNO,
                             FInvName = dbInvs.FName,
                             FMinQty = dbInvs.FMinQty,
                             FIDCategory = dbInvs.FIDCategory,
                             Category = dbInvs.Category,
                             FIDLocation = dbInvs.FIDLocation,
                             Location = dbLocas.FirstOrDefault()
                         };

            // calc cost and qty of all bills
            IQueryable<TBillEntryInv> aggBillEntryInvAB = entities.TBillEntryInv.Where(c => c.FIDAB == IDAB);

            // calc cost and qty of bills
            if (dateTo != DateTime.MaxValue)
            {
                // The cut-off is inclusive, so entries dated exactly dateTo are counted.
                aggBillEntryInvAB = aggBillEntryInvAB.Where(c => c.FDate <= dateTo); // find bills before given data
            }

            // FInout signs each row, so if one entry has FQty 10 and FInout 1 and another has FQty
            // 4 and FInout -1, FQty is 6; the cost sums are netted the same way.
            var aggBill = from c in aggBillEntryInvAB group c by c.FIDInv into g
                          select new
                          {
                              FIDInv = g.Key,
                              FQty = g.Sum(c => c.FQty * c.FInout),
                              FCostWA = g.Sum(c => c.FCost * c.FInout),
                              FCostFIFO = g.Sum(c => c.FCostFIFO * c.FInout),
                              FCostLIFO = g.Sum(c => c.FCostLIFO * c.FInout)
                          };

            // merge inv and bills

            var aggInvBill = from a in aggBill
                             join b in aggInvCateLoca on new { d1 = a.FIDInv } equals new { d1 = b.FIDInv }
                             into dbInvs
                             select new StocktakeReportEntry()
                             {
                                  // The report starts from the bill aggregates, so items with no
                                  // bill entries up to dateTo never appear.
                                  InvID = a.FIDInv,
                                  InvNo = dbInvs.FirstOrDefault().FInvNO,
                                  InvName = dbInvs.FirstOrDefault().FInvName,
                                  Qty = a.FQty,
                                  Cost = a.FCostWA,

                                  CostFIFO = a.FCostFIFO,
                                  CostLIFO = a.FCostLIFO,

                                  Category = dbInvs.FirstOrDefault().Category.FName,
                                  Location = dbInvs.FirstOrDefault().Location.FName
                             };

            // query based on parameters
            var aggQuery = aggInvBill;

            // InvNo is compared as a string, so "A9" falls after "A10" in the range.
            if (noFrom.Length > 0 && noFrom != "All" && noFrom != "所有" && noFrom != "所有")
                aggQuery = aggQuery.Where(c => c.InvNo.CompareTo(noFrom) >= 0);

            if (noTo.Length > 0 && noTo != "All" && noTo != "所有" && noTo != "所有")
                aggQuery = aggQuery.Where(c => c.InvNo.CompareTo(noTo) <= 0);

            if (category.Length > 0 && category != "All" && category != "所有" && category != "所有")
                aggQuery = aggQuery.Where(c => c.Category == category);

            if (location.Length > 0 && location != "All" && location != "所有" && location != "所有")
                aggQuery = aggQuery.Where(c => c.Location == location);

            // The query runs here, and entries are sorted by inventory number.
            entries = aggQuery.OrderBy(c => c.InvNo).ToList();

            // set Cost
            TBillEntryInv dbBillEntryInv = null; 
            foreach (var entry in entries)
            {
                // Picks the item's most recent entry with FInout equal to 1 up to dateTo;
                // FIDBillEntryInv breaks ties between entries on the same date.
                dbBillEntryInv = (from c in entities.TBillEntryInv
                                  where c.FIDAB == IDAB && c.FIDInv == entry.InvID &&
                                      c.FInout == 1 && c.FDate <= dateTo
                                      orderby c.FDate descending, c.FIDBillEntryInv descending
                                  select c).FirstOrDefault();
                if (dbBillEntryInv != null)
                {
                    // This replaces the netted weighted-average cost from the aggregate: with Qty
                    // 6 and FUnitCost 2.5, Cost becomes 15.
                    entry.Cost = entry.Qty * dbBillEntryInv.FUnitCost;
                }
                else
                {
                    // An item with no such entry up to dateTo gets a cost of zero.
                    entry.Cost = 0;
                }
            }

            // The returned list holds StocktakeReportEntry objects; changing them does not write
            // back to the database.
            return entries;
        }
    }
}
