/*
 * Builds a consignment stock-flow report for one account book as a single Entity Framework query,
 * then runs it. Consignment entry rows are matched to their inventory item to fill in a missing
 * location, then to a location name, then to item and category details, and finally to the
 * consignment bill for receipt and payment dates. Optional item-number, category and location
 * filters narrow the rows. The rows are then sorted and materialized. Every query stays deferred
 * until the closing ToList, so the database does all joining and filtering in one round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider {
    public partial class ReportRepository : IReportRepository {
        /// <summary>
        /// Returns one FlowReportEntry per consignment entry row of account book IDAB dated on or
        /// before dateTo. The string parameters must not be null, since their Length is read
        /// unconditionally. An empty string, or one of the listed all-values, disables that filter.
        /// </summary>
        public List<FlowReportEntry> GetConsignmentReport(long IDAB, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string category, string location) {
            // Runs before any query is built, so its effect on this account book is in place when
            // the query executes.
            SetCost(IDAB);
            // Every source table is restricted by FIDAB, and every join key pairs FIDAB with an
            // ID, so rows never match across account books.
            IQueryable<TInventory> dbInventories = entities.TInventory.Where(c => c.FIDAB == IDAB);

            // Categories are keyed by the pair FIDAB and FIDCategory, which matches the composite
            // key used in the join below.
            var dbCategories = entities.TCategory.Where(c => c.FIDAB == IDAB);

            // A GroupJoin followed by FirstOrDefault acts as a left outer join that keeps the
            // first match. An item with no category still appears, with a null Category.
            var JORes = dbInventories.GroupJoin(dbCategories, d1 => new { k1 = d1.FIDAB, k2 = d1.FIDCategory }, d2 => new { k1 = d2.FIDAB, k2 = d2.FIDCategory },
                //JOres looks like invs inv joined cateogry cates
                (dbInvs, dbCates)

                => new {
                    FIDInv = dbInvs.FIDInv,
                    FIDAB = dbInvs.FIDAB,
                    FInvNO = dbInvs.FNO,
                    FInvName = dbInvs.FName,
                    FMinQty = dbInvs.FMinQty,
                    FIDCategory = dbInvs.FIDCategory,
                    Category = dbCates.FirstOrDefault(),
                    FIDLocation = dbInvs.FIDLocation,
                });


            // Raw consignment movement rows, with quantities, prices and three cost variants
            // (standard, FIFO, LIFO), are carried through unchanged to the report.
            IQueryable<TConsignEntryInv> dbEntriesInv = entities.TConsignEntryInv.Where(c => c.FIDAB == IDAB);
            // A second inventory query is used only to look up each item's default location.
            var dbInvs1 = entities.TInventory.Where(c => c.FIDAB == IDAB);

            // The key anonymous types must have identical property names and types on both sides,
            // or GroupJoin will not compile.
            var JORes1 = dbEntriesInv.GroupJoin(dbInvs1, d1 => new { k1 = d1.FIDAB, k2 = d1.FIDInv }, d2 => new { k1 = d2.FIDAB, k2 = d2.FIDInv },
                                        (dbInvs, dbLocas) =>
                                        new {
                                            FInout = dbInvs.FInout,
                                            FIDAB = dbInvs.FIDAB,
                                            FIDInv = dbInvs.FIDInv,
                                            FDate = dbInvs.FDate,
                                            FNoBill = dbInvs.FNoBill,
                                            FBillType = dbInvs.FBillType,
                                            FIDBill = dbInvs.FIDBill,
                                            FIDBillEntryInv = dbInvs.FIDBillEntryInv,
                                            FIsConsignment = dbInvs.FIsConsignment,

                                            FQty = dbInvs.FQty,
                                            FPrice = dbInvs.FPrice,
                                            FRate = dbInvs.FRate,
                                            FCur = dbInvs.FCur,
                                            FCurAmount = dbInvs.FCurAmount,
                                            FUnitCost = dbInvs.FUnitCost,
                                            FCost = dbInvs.FCost,
                                            FUnitCostFIFO = dbInvs.FUnitCostFIFO,
                                            FCostFIFO = dbInvs.FCostFIFO,
                                            FUnitCostLIFO = dbInvs.FUnitCostLIFO,
                                            FCostLIFO = dbInvs.FCostLIFO,

                                            FIDLocation = (dbInvs.FIDLocation == 0 ? ((dbLocas.FirstOrDefault() == null ? 0 : dbLocas.FirstOrDefault().FIDLocation)) : dbInvs.FIDLocation)
                                        });

            // Location names are resolved by FIDAB and the effective location ID computed above.
            var dbLocations = entities.TLocation.Where(c => c.FIDAB == IDAB);
            var dbInvs2 = JORes1;
            // An effective location ID of 0, or an ID with no TLocation row, yields an empty
            // Location string rather than dropping the row.
            var JORes2
                    = dbInvs2
                    .GroupJoin(dbLocations, o => new { k1 = o.FIDAB, k2 = o.FIDLocation }, dbcross => new { k1 = dbcross.FIDAB, k2 = dbcross.FIDLocation },
                                (o, dbLocaCross) => new {
                                    FInout = o.FInout,
                                    FIDAB = o.FIDAB,
                                    FIDInv = o.FIDInv,
                                    FDate = o.FDate,
                                    FNoBill = o.FNoBill,
                                    FBillType = o.FBillType,
                                    FIDBill = o.FIDBill,
                                    FIDBillEntryInv = o.FIDBillEntryInv,
                                    FIsConsignment = o.FIsConsignment,
                                    FLocation = (dbLocaCross.FirstOrDefault() == null ? string.Empty : dbLocaCross.FirstOrDefault().FName),
                                    FQty = o.FQty,
                                    FPrice = o.FPrice,
                                    FRate = o.FRate,
                                    FCur = o.FCur,
                                    FCurAmount = o.FCurAmount,
                                    FUnitCost = o.FUnitCost,
                                    FCost = o.FCost,
                                    FUnitCostFIFO = o.FUnitCostFIFO,
                                    FCostFIFO = o.FCostFIFO,
                                    FUnitCostLIFO = o.FUnitCostLIFO,
                                    FCostLIFO = o.FCostLIFO,
                                });

            // DateTime.MaxValue means no upper bound. This filter compares the entry's own FDate,
            // before the bill-date substitution below, so receipts and payments are cut off by
            // entry date. No lower bound is applied here.
            if (dateTo != DateTime.MaxValue)
                JORes2 = JORes2.Where(c => c.FDate <= dateTo);

            // Both the filtered and unfiltered queries share the same anonymous type, so the
            // reassignment above and this alias keep a single query shape.
            var dbEntries = JORes2;

            // Item number, name, minimum quantity and category name come from the first inventory
            // match. Every other field is copied from the movement row.
            var JORes4 = dbEntries.GroupJoin(JORes, x => new { k1 = x.FIDAB, k2 = x.FIDInv }, dbInv => new { k1 = dbInv.FIDAB, k2 = dbInv.FIDInv },
                                            (x, dbInv) => new FlowReportEntry() {
                                                IDAB = x.FIDAB,
                                                InOut = x.FInout,
                                                Date = x.FDate,
                                                BillNO = x.FNoBill,
                                                BillType = x.FBillType,
                                                BillID = x.FIDBill,
                                                BillInvEntryID = x.FIDBillEntryInv,

                                                InvID = x.FIDInv,
                                                InvNo = dbInv.FirstOrDefault().FInvNO,
                                                InvName = dbInv.FirstOrDefault().FInvName,
                                                IsConsignment = x.FIsConsignment,
                                                MinQty = dbInv.FirstOrDefault().FMinQty,
                                                Category = dbInv.FirstOrDefault().Category.FName,
                                                Location = x.FLocation,
                                                Qty = x.FQty,
                                                Price = x.FPrice,
                                                Rate = x.FRate,
                                                Cur = x.FCur,
                                                Amount = x.FCurAmount,
                                                UnitCost = x.FUnitCost,
                                                Cost = x.FCost,
                                                UnitCostFIFO = x.FUnitCostFIFO,
                                                CostFIFO = x.FCostFIFO,
                                                UnitCostLIFO = x.FUnitCostLIFO,
                                                CostLIFO = x.FCostLIFO,
                                            });

            // Joins each entry to its consignment bill on IDAB and BillID, only to choose the
            // reported date. For Receipt and Payment rows, the date is the bill's FDate. For
            // example, a Receipt entry dated the 3rd on a bill dated the 5th reports the 5th. For
            // all other bill types, the entry's own date is kept.
            IQueryable<FlowReportEntry> entries = JORes4.GroupJoin(entities.TConsign,
                                entry1 => new { k1 = entry1.IDAB, k2 = entry1.BillID }, dbBill => new { k1 = dbBill.FIDAB, k2 = dbBill.FIDBill },
                                (entry1, dbBill) => new FlowReportEntry {
                                    IDAB = entry1.IDAB,
                                    InOut = entry1.InOut,
                                    Date=(entry1.BillType==Core.Infrastructure.BusinessType.Receipt || entry1.BillType==Core.Infrastructure.BusinessType.Payment? dbBill.FirstOrDefault().FDate: entry1.Date),
                                    BillNO=entry1.BillNO,
                                    BillType=entry1.BillType,
                                    BillID=entry1.BillID,
                                    BillInvEntryID=entry1.BillInvEntryID,
                                    InvID = entry1.InvID,
                                    InvNo=entry1.InvNo,
                                    InvName=entry1.InvName,
                                    IsConsignment=entry1.IsConsignment,
                                    MinQty=entry1.MinQty,
                                    Category=entry1.Category,
                                    Location=entry1.Location,
                                    Qty=entry1.Qty,
                                    Price=entry1.Price,
                                    Rate=entry1.Rate,
                                    Cur=entry1.Cur,
                                    Amount=entry1.Amount,
                                    UnitCost=entry1.UnitCost,
                                    Cost=entry1.Cost,
                                    UnitCostFIFO=entry1.UnitCostFIFO,
                                    CostFIFO=entry1.CostFIFO,
                                    UnitCostLIFO=entry1.UnitCostLIFO,
                                    CostLIFO=entry1.CostLIFO

                                });

            // The inclusive lower bound on item number uses CompareTo, which is translated into a
            // database string comparison. The order therefore follows the database collation, not
            // numeric value. For example, with noFrom "100", item "99" passes because "9" sorts
            // after "1".
            if (noFrom.Length > 0 && noFrom != "All" && noFrom != "所有" && noFrom != "所有")
                entries = entries.Where(c => c.InvNo.CompareTo(noFrom) >= 0);
            // The inclusive upper bound is applied the same way. With both bounds set, only item
            // numbers from noFrom to noTo remain.
            if (noTo.Length > 0 && noTo != "All" && noTo != "所有" && noTo != "所有")
                entries = entries.Where(c => c.InvNo.CompareTo(noTo) <= 0);
            // Category must equal the given name exactly. Rows with no category have a null
            // Category and never match a specific category.
            if (category.Length > 0 && category != "All" && category != "所有" && category != "所有")
                entries = entries.Where(c => c.Category == category);
            // Location is matched against the resolved name. The empty string assigned to
            // unresolved locations is never selected by this filter, because an empty argument
            // disables it.
            if (location.Length > 0 && location != "All" && location != "所有" && location != "所有")
                entries = entries.Where(c => c.Location == location);

            // Sorting by location, category, item number, date and then bill ID groups each item's
            // movements together in time order within its location. The ToList call is where the
            // whole query executes.
            return entries.OrderBy(c => c.Location).ThenBy(c => c.Category)
                                                .ThenBy(c => c.InvNo).ThenBy(c => c.Date).ThenBy(c => c.BillID).ToList();
        }
    }
}
