/*
 * Builds an inventory flow report for one account book: every bill inventory entry is left-joined
 * to its inventory item, category, location and bill header, then optionally cut off at an end
 * date and filtered by item-number range, category and location. Each step wraps the previous
 * query without running it, and nothing executes until ToList at the end. After that point,
 * filtering and sorting apply to the resolved names rather than to IDs, because those are what the
 * final entries hold.
 */
using System.Collections.Generic;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Repositories;
using System;
using System.Linq;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        /// <summary>
        /// Returns one FlowReportEntry per bill inventory entry in the account book, sorted by
        /// location, category, item number, date and bill. noFrom, noTo, category and location must
        /// not be null because their Length is read. An empty string, "All" or "所有" turns that
        /// filter off.
        /// </summary>
        public List<FlowReportEntry> GetFlowReport(long IDAB, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string category, string location)
        {
            // Runs with the same account book ID before any of the queries below is built or
            // executed.
            SetCost(IDAB);
            var dbInvs = from c in entities.TInventory where c.FIDAB == IDAB select c;
            var dbCategorys = from c in entities.TCategory where c.FIDAB == IDAB select c;

            // The group join followed by FirstOrDefault acts as a left outer join. An item with no
            // matching category row is kept, with Category left null. The key pairs FIDAB with
            // FIDCategory, so categories from other account books never match.
            var dbinvInCategory =
                from dbInv in dbInvs
                join dbCate in dbCategorys
                on new { k1 = dbInv.FIDAB, k2 = dbInv.FIDCategory } equals new { k1 = dbCate.FIDAB, k2 = dbCate.FIDCategory } into dbCates
                select new 
                {
                    FIDInv = dbInv.FIDInv,
                    FIDAB = dbInv.FIDAB,
                    FInvNO = dbInv.FNO,
                    FInvName = dbInv.FName,
                    FMinQty = dbInv.FMinQty,
                    FIDCategory = dbInv.FIDCategory,
                    Category = dbCates.FirstOrDefault(),
                    FIDLocation = dbInv.FIDLocation
                };

            // These are the report rows. Each one is a single inventory line of a bill, scoped to
            // this account book.
            var dbBillEntryInvs = from c in entities.TBillEntryInv where c.FIDAB == IDAB select c;
            // This second item query supplies the fallback location for entries that carry no
            // location of their own.
            var dbInvs1 = from c in entities.TInventory where c.FIDAB == IDAB select c;
            var dbLocations = from c in entities.TLocation where c.FIDAB == IDAB select c;

            // Resolves a location ID for each entry. A nonzero entry FIDLocation is kept, so an
            // entry at 3 stays at 3. An entry at 0 takes its item's FIDLocation, so an item at 5
            // gives 5. If the entry is at 0 and no item matches, the result stays 0.
            var dbTempInLocation = from c in dbBillEntryInvs
                              join dbLoca in dbInvs1
                              on new { k1 = c.FIDAB, k2 = c.FIDInv } equals new { k1 = dbLoca.FIDAB, k2 = dbLoca.FIDInv } into dbLocas
                              select new
                              {
                                  FInout = c.FInout,
                                  FIDAB = c.FIDAB,
                                  FIDInv = c.FIDInv,
                                  FDate = c.FDate,
                                  FNoBill = c.FNoBill,
                                  FBillType = c.FBillType,
                                  FSettleType = c.FSettleType,
                                  FRefNo = c.FRefNo,
                                  FIDBill = c.FIDBill,
                                  FIDBillEntryInv = c.FIDBillEntryInv,
                                  FIsConsignment = c.FIsConsignment,
                                  FLocation = (c.FIDLocation == 0 ? (dbLocas.FirstOrDefault() != null ? dbLocas.FirstOrDefault().FIDLocation : 0) : c.FIDLocation), 
                                  FQty = c.FQty,
                                  FPrice = c.FPrice,
                                  FRate = c.FRate,
                                  FCur = c.FCur,
                                  FCurAmount = c.FCurAmount,
                                  FUnitCost= c.FUnitCost,
                                  FCost= c.FCost,
                                  FUnitCostFIFO= c.FUnitCostFIFO,
                                  FCostFIFO= c.FCostFIFO,
                                  FUnitCostLIFO= c.FUnitCostLIFO,
                                  FCostLIFO = c.FCostLIFO

                              };
            // 填充地點
            var dbEntries = from c in dbTempInLocation
                            join dbLoca in dbLocations
                            on new { k1 = c.FIDAB, k2 = c.FLocation } equals new { k1 = dbLoca.FIDAB, k2 = dbLoca.FIDLocation } into dbLocas
                            select new
                            {
                                // FLocation changes here from a location ID to the location name.
                                // An ID with no TLocation row in this book, including 0, becomes
                                // an empty string. The location filter and the first sort key
                                // compare against that value.
                                FInout = c.FInout,
                                FIDAB = c.FIDAB,
                                FIDInv = c.FIDInv,
                                FDate = c.FDate,
                                FNoBill = c.FNoBill,
                                FBillType = c.FBillType,
                                FSettleType = c.FSettleType,
                                FRefNo = c.FRefNo,
                                FIDBill = c.FIDBill,
                                FIDBillEntryInv = c.FIDBillEntryInv,
                                FIsConsignment = c.FIsConsignment,
                                FLocation = dbLocas.FirstOrDefault() != null ? dbLocas.FirstOrDefault().FName : "",
                                FQty = c.FQty,
                                FPrice = c.FPrice,
                                FRate = c.FRate,
                                FCur = c.FCur,
                                FCurAmount = c.FCurAmount,
                                FUnitCost = c.FUnitCost,
                                FCost = c.FCost,
                                FUnitCostFIFO = c.FUnitCostFIFO,
                                FCostFIFO = c.FCostFIFO,
                                FUnitCostLIFO = c.FUnitCostLIFO,
                                FCostLIFO = c.FCostLIFO

                            };
           // DateTime.MaxValue means there is no upper bound. The cutoff is inclusive and tests
           // the entry's own FDate, before the Receipt and Payment date substitution further down.
           if(dateTo!=DateTime.MaxValue)
           {
               dbEntries = dbEntries.Where(c => c.FDate <= dateTo);
           }
            // Item number, name, minimum quantity and category name come from the first item row
            // that matches on account book and item ID. Category is the category name, which is
            // null when the item had no category.
            var dbentries1 = from c in dbEntries
                             join dbacct in dbinvInCategory
                             on new { k1 = c.FIDAB, k2 = c.FIDInv } equals new { k1 = dbacct.FIDAB, k2 = dbacct.FIDInv } into dbInv
                             select new
                             {
                                 FIDAB = c.FIDAB,
                                 InOut = c.FInout,
                                 SettleType = c.FSettleType,
                                 RefNo = c.FRefNo,
                                 Date = c.FDate,
                                 BillNO = c.FNoBill,
                                 BillType = c.FBillType,
                                 BillID = c.FIDBill,
                                 BillInvEntryID = c.FIDBillEntryInv,
                                 InvID = c.FIDInv,
                                 InvNo = dbInv.FirstOrDefault().FInvNO,
                                 InvName = dbInv.FirstOrDefault().FInvName,
                                 IsConsignment = c.FIsConsignment,
                                 MinQty = dbInv.FirstOrDefault().FMinQty,
                                 Category = dbInv.FirstOrDefault().Category.FName,
                                 Location = c.FLocation,
                                 Qty = c.FQty,
                                 Price = c.FPrice,
                                 Rate = c.FRate,
                                 Cur = c.FCur,
                                 Amount= c.FCurAmount,
                                 UnitCost = c.FUnitCost,
                                 Cost = c.FCost,
                                 UnitCostFIFO = c.FUnitCostFIFO,
                                 CostFIFO = c.FCostFIFO,
                                 UnitCostLIFO = c.FUnitCostLIFO,
                                 CostLIFO = c.FCostLIFO

                             };

            // Joins each row to its bill header on account book and bill ID. For Receipt and
            // Payment bills the reported Date is the bill header's FDate. Every other bill type
            // keeps the entry's own date.
            var entries = from c in dbentries1
                          join dbacct in entities.TBill
                          on new { k1 = c.FIDAB, k2 = c.BillID } equals new { k1 = dbacct.FIDAB, k2 = dbacct.FIDBill } into dbBill
                          select new FlowReportEntry
                          {
                              IDAB = c.FIDAB,
                              InOut = c.InOut,
                              Date = (c.BillType == BusinessType.Receipt || c.BillType == BusinessType.Payment) ? dbBill.FirstOrDefault().FDate : c.Date,
                              BillNO = c.BillNO,
                              SettleType = c.SettleType,
                              RefNo = c.RefNo,
                              BillType = c.BillType,
                              BillID = c.BillID,
                              BillInvEntryID = c.BillInvEntryID,
                              InvID = c.InvID,
                              InvNo = c.InvNo,
                              InvName = c.InvName,
                              IsConsignment = c.IsConsignment,
                              MinQty = c.MinQty,
                              Category = c.Category,
                              Location = c.Location,
                              Qty = c.Qty,
                              Price = c.Price,
                              Rate = c.Rate,
                              Cur = c.Cur,
                              Amount = c.Amount,
                              UnitCost = c.UnitCost,
                              Cost = c.Cost,
                              UnitCostFIFO = c.UnitCostFIFO,
                              CostFIFO = c.CostFIFO,
                              UnitCostLIFO = c.UnitCostLIFO,
                              CostLIFO = c.CostLIFO
                          };
             // item number filter
            if (noFrom.Length >0 && noFrom != "All" && noFrom != "所有" && noFrom != "所有")
            {
                // This is an inclusive lower bound using string comparison, not numeric. With
                // noFrom "B2", "B10" is dropped because it sorts before "B2", while "B9" is kept.
                entries = entries.Where(c => c.InvNo.CompareTo(noFrom) >= 0);
            }
            // item number filter
            if (noTo.Length > 0 && noTo != "All" && noTo != "所有" && noTo != "所有")
            {
                // This is an inclusive upper bound, also compared as strings. With noFrom "A100"
                // and noTo "A200", "A150" and "A2" pass but "A3" does not.
                entries = entries.Where(c => c.InvNo.CompareTo(noTo) <= 0);
            }
            // category filter
            if (category.Length > 0 && category != "All" && category != "所有" && category != "所有")
            {
                // Matches the category name exactly. Rows whose item has no category carry a null
                // Category and never match a non-empty filter.
                entries = entries.Where(c => c.Category == category);
            }
            // location filter
            if (location.Length >0 && location != "All" && location != "所有" && location != "所有")
            {
                // Matches the location name produced by the location join exactly, so the caller
                // passes a name, not an ID.
                entries = entries.Where(c => c.Location == location);
            }

            // BillID is the last sort key, so all lines of one bill on the same item and date stay
            // together. ToList executes the whole composed query once and returns the materialized
            // list.
            return entries
                .OrderBy(c => c.Location)
                .ThenBy(c => c.Category)
                .ThenBy(c => c.InvNo)
                .ThenBy(c => c.Date)
                .ThenBy(c => c.BillID)
                .ToList();
        }
    }
}
