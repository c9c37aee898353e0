/*
 * Builds a product sales report for one IDAB, returning bill entries of a single bill type and
 * enriching each with data from several tables. It first calls SetCost for the same IDAB and then
 * composes one query step by step. The query starts from non-balance bill entries, optionally
 * bounded by date. It then adds the bill header, the inventory item, the category, the business
 * entity and the employee through successive group joins, each keyed on IDAB plus a record ID.
 * Optional item-number bounds are applied to the result, and the rows are sorted before being
 * materialised.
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
        /// noFrom and noTo must not be null, because their Length is read; an empty value or "All"
        /// leaves that side of the item-number range open.
        /// </summary>
        public List<BEInvReportEntry> GetProductsReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo)
        {
            // SetCost is called before the query is built or run, so whatever it does for this
            // IDAB happens before any row is read.
            SetCost(IDAB);
            var results = new List<BEInvReportEntry>();

            // Each row must belong to the requested IDAB, have FIsBalance equal to 0 and have a
            // bill type exactly equal to type.
            var entries = from c in entities.TBillEntryInv
                          where c.FIDAB == IDAB && c.FIsBalance == 0 && c.FBillType == type
                          select c;
            // DateTime.MinValue means no lower bound; any other value keeps entries dated on or
            // after it.
            if (dateFrom != DateTime.MinValue)
            {
                entries = entries.Where(c => c.FDate >= dateFrom);
            }
            // DateTime.MaxValue means no upper bound; any other value keeps entries dated on or
            // before it, so both bounds are inclusive.
            if (dateTo != DateTime.MaxValue)
            {
                entries = entries.Where(c => c.FDate <= dateTo);
            }

            // This group join attaches the bill header by IDAB and bill ID, and the first header
            // in the group supplies the employee and business-entity IDs. The stages from here on
            // only compose the query, and nothing is read until ToList at the end.
            var dbEntries = from dbEntry in entries
                            join dbHead in entities.TBill.Where(c => c.FIDAB == IDAB) on new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDBill } equals new { k1 = dbHead.FIDAB, k2 = dbHead.FIDBill }
                            into dbHeads
                            select new
                            {
                                // The name, number and account fields start as empty strings so
                                // every stage shares the same shape. Price is the entry's price
                                // times its rate: for example, FPrice 10 and FRate 6.5 give 65.
                                // Amount comes from FCurAmount rather than from Qty times Price.
                                IDAB = dbEntry.FIDAB,
                                InvID = dbEntry.FIDInv,
                                Date = dbEntry.FDate,
                                BillNO = dbEntry.FNoBill,
                                BillID = dbEntry.FIDBill,
                                BEName = "",
                                BENO = "",
                                AccountName = "",
                                AccountNo = "",
                                Qty = dbEntry.FQty,
                                Price = dbEntry.FPrice * dbEntry.FRate,
                                Amount = dbEntry.FCurAmount,
                                UnitCost = dbEntry.FUnitCost,
                                Cost = dbEntry.FCost,
                                UnitCostFIFO = dbEntry.FUnitCostFIFO,
                                CostFIFO = dbEntry.FCostFIFO,
                                UnitCostLIFO = dbEntry.FUnitCostLIFO,
                                CostLIFO = dbEntry.FCostLIFO,
                                EmpID = dbHeads.FirstOrDefault().FIDEmp,
                                BEID = dbHeads.FirstOrDefault().FIDBE
                            };
            // Inventory rows are limited to the same IDAB, matching the composite join key that
            // follows.
            var dbaccs = from dbacct in entities.TInventory
                         where dbacct.FIDAB == IDAB
                         select dbacct;

            // This stage copies the previous row and takes the item name, the item number and the
            // category ID from the first inventory row that matches on IDAB and InvID.
            var dbentries1 = from dbEntry in dbEntries
                             join dbacct in dbaccs on new { k1 = dbEntry.IDAB, k2 = dbEntry.InvID } equals new { k1 = dbacct.FIDAB, k2 = dbacct.FIDInv }
                             into dbInv
                             select new
                             {
                                 IDAB = dbEntry.IDAB,
                                 InvID = dbEntry.InvID,
                                 Date = dbEntry.Date,
                                 BillNO = dbEntry.BillNO,
                                 BillID = dbEntry.BillID,
                                 BEID = dbEntry.BEID,
                                 BEName = "",
                                 BENO = "",
                                 AccountName = "",
                                 AccountNo = "",
                                 Qty = dbEntry.Qty,
                                 Price = dbEntry.Price,
                                 Amount = dbEntry.Amount,
                                 UnitCost = dbEntry.UnitCost,
                                 Cost = dbEntry.Cost,
                                 UnitCostFIFO = dbEntry.UnitCostFIFO,
                                 CostFIFO = dbEntry.CostFIFO,
                                 UnitCostLIFO = dbEntry.UnitCostLIFO,
                                 CostLIFO = dbEntry.CostLIFO,
                                 EmpID = dbEntry.EmpID,
                                 InvName = dbInv.FirstOrDefault().FName,
                                 InvNo = dbInv.FirstOrDefault().FNO,
                                 IDCategory = dbInv.FirstOrDefault().FIDCategory
                             };
            // Categories are limited to the same IDAB, so a category ID from another IDAB never
            // matches.
            var dbcates = from dbacct in entities.TCategory
                          where dbacct.FIDAB == IDAB
                          select dbacct;
            // This stage resolves the category name through the IDCategory value that the
            // inventory stage carried over.
            var dbentries2 = from dbEntry in dbentries1
                             join dbCates in dbcates on new { k1 = dbEntry.IDAB, k2 = dbEntry.IDCategory } equals new { k1 = dbCates.FIDAB, k2 = dbCates.FIDCategory }
                             into dbCategory
                             select new
                             {
                                 IDAB = dbEntry.IDAB,
                                 InvID = dbEntry.InvID,
                                 Date = dbEntry.Date,
                                 BillNO = dbEntry.BillNO,
                                 BillID = dbEntry.BillID,
                                 BEID = dbEntry.BEID,
                                 BEName = "",
                                 BENO = "",
                                 AccountName = "",
                                 AccountNo = "",
                                 Qty = dbEntry.Qty,
                                 Price = dbEntry.Price,
                                 Amount = dbEntry.Amount,
                                 UnitCost = dbEntry.UnitCost,
                                 Cost = dbEntry.Cost,
                                 UnitCostFIFO = dbEntry.UnitCostFIFO,
                                 CostFIFO = dbEntry.CostFIFO,
                                 UnitCostLIFO = dbEntry.UnitCostLIFO,
                                 CostLIFO = dbEntry.CostLIFO,
                                 EmpID = dbEntry.EmpID,
                                 InvName = dbEntry.InvName,
                                 InvNo = dbEntry.InvNo,
                                 Category = dbCategory.FirstOrDefault().FName
                             };
            // Business entities are limited to the same IDAB.
            var dbBEs = from dbacct in entities.TBusinessEntity
                        where dbacct.FIDAB == IDAB
                        select dbacct;
            // This stage replaces the empty BEName and BENO placeholders with the name and number
            // of the business entity whose ID came from the bill header.
            var dbentries3 = from dbEntry in dbentries2
                             join dbBE in dbBEs on new { k1 = dbEntry.IDAB, k2 = dbEntry.BEID } equals new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE }
                             into dbBEs1
                             select new
                             {
                                 IDAB = dbEntry.IDAB,
                                 InvID = dbEntry.InvID,
                                 Date = dbEntry.Date,
                                 BillNO = dbEntry.BillNO,
                                 BillID = dbEntry.BillID,
                                 BEID = dbEntry.BEID,
                                 AccountName = "",
                                 AccountNo = "",
                                 Qty = dbEntry.Qty,
                                 Price = dbEntry.Price,
                                 Amount = dbEntry.Amount,
                                 UnitCost = dbEntry.UnitCost,
                                 Cost = dbEntry.Cost,
                                 UnitCostFIFO = dbEntry.UnitCostFIFO,
                                 CostFIFO = dbEntry.CostFIFO,
                                 UnitCostLIFO = dbEntry.UnitCostLIFO,
                                 CostLIFO = dbEntry.CostLIFO,
                                 EmpID = dbEntry.EmpID,
                                 InvName = dbEntry.InvName,
                                 InvNo = dbEntry.InvNo,
                                 Category = dbEntry.Category,
                                 BEName = dbBEs1.FirstOrDefault().FName,
                                 BENO = dbBEs1.FirstOrDefault().FNO
                             };

            // Employees are limited to the same IDAB.
            var dbEmps = from dbacct in entities.TEmployee
                         where dbacct.FIDAB == IDAB
                         select dbacct;
            // This final stage builds the concrete BEInvReportEntry, filling Agent with the name
            // of the employee taken from the bill header. AccountName and AccountNo are never
            // filled by any stage, so they stay empty.
            var dbentries4 = from dbEntry in dbentries3
                             join dbBE in dbEmps on new { k1 = dbEntry.IDAB, k2 = dbEntry.EmpID } equals new { k1 = dbBE.FIDAB, k2 = dbBE.FIDEmp }
                             into dbBEs2
                             select new BEInvReportEntry
                             {
                                 IDAB = dbEntry.IDAB,
                                 InvID = dbEntry.InvID,
                                 Date = dbEntry.Date,
                                 BillNO = dbEntry.BillNO,
                                 BillID = dbEntry.BillID,
                                 BEID = dbEntry.BEID,
                                 AccountName = "",
                                 AccountNo = "",
                                 Qty = dbEntry.Qty,
                                 Price = dbEntry.Price,
                                 Amount = dbEntry.Amount,
                                 UnitCost = dbEntry.UnitCost,
                                 Cost = dbEntry.Cost,
                                 UnitCostFIFO = dbEntry.UnitCostFIFO,
                                 CostFIFO = dbEntry.CostFIFO,
                                 UnitCostLIFO = dbEntry.UnitCostLIFO,
                                 CostLIFO = dbEntry.CostLIFO,
                                 EmpID = dbEntry.EmpID,
                                 InvName = dbEntry.InvName,
                                 InvNo = dbEntry.InvNo,
                                 Category = dbEntry.Category,
                                 BEName = dbEntry.BEName,
                                 BENO = dbEntry.BENO,
                                 Agent = dbBEs2.FirstOrDefault().FName
                             };
            // Item numbers are compared as strings, so the bound is lexical. With noFrom "A100",
            // the value "A1000" passes because it sorts after "A100".
            if (noFrom.Length > 0 && noFrom != "All")
            {
                dbentries4 = dbentries4.Where(c => c.InvNo.CompareTo(noFrom) >= 0);
            }
            // The upper bound is inclusive and also lexical. With noTo "A200", "A1000" still
            // passes because its character '1' sorts before '2'.
            if (noTo.Length > 0 && noTo != "All")
            {
                dbentries4 = dbentries4.Where(c => c.InvNo.CompareTo(noTo) <= 0);
            }
            // Rows are sorted by item number, then by date, then by bill ID, which keeps each
            // item's entries together in date order. ToList runs the whole composed query at this
            // point.
            return dbentries4.OrderBy(c => c.InvNo).ThenBy(c => c.Date).ThenBy(c => c.BillID).ToList();
        }
    }
}
