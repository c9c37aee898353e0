/*
 * Builds a customer or supplier inventory report for one account book as a single deferred LINQ
 * query. It takes unbalanced bill entries of the given bill type and date range and widens them
 * step by step through chained GroupJoins: the bill header (employee and business entity ids),
 * inventory (name, number, category id), business entity (name, number, group), account level
 * (group number), category (name) and employee (agent name). Optional inclusive ranges on business
 * entity number and group number are applied last. Nothing reaches the database until the final
 * ToList, which returns rows sorted by entity number, date and bill id.
 */
using System;
using System.Linq;

using Zero.Core.Repositories;
using Zero.Core.Infrastructure;
using Zero.Core.Model;

using System.Collections.Generic;
using System.Data.SqlClient;


namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        /// <summary>
        /// Every GroupJoin below keys on an anonymous pair of account book id and row id, so rows
        /// only match within the same book. The key selectors on both sides must use the same
        /// member names (k1, k2) and matching types, or the two anonymous types differ and the join
        /// will not compile. noFrom, noTo, groupFrom and groupTo must not be null, because their
        /// Length is read before anything else.
        /// </summary>
        public List<BEInvReportEntry> GetBEInvReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string groupFrom, string groupTo) {
            // beType is used only to pick which account level rows are joined at the fourth step.
            // For example, type equal to BusinessType.Purchase gives 1, so only TAccountLevel rows
            // with FType 1 can supply BENOGroup.
            int beType = 0;
            if (type == BusinessType.Invoice) {
                beType = -1;
            } else if (type == BusinessType.Purchase) {
                beType = 1;
            } else {
                // Any bill type other than Invoice or Purchase falls through to 2.
                beType = 2;
            }
            // SetCost runs before the query is built and executed, so any cost values it stores
            // are already in place when the cost columns are read at ToList.
            this.SetCost(IDAB); // 根据当前方案重设成本

            // 按单据分录生成新的表
            var dbEntries = from c in entities.TBillEntryInv
                              where  ((c.FIDAB == IDAB)
                              && (c.FIsBalance == 0)
                              && (c.FBillType == type))
                              select c;
            
            // DateTime.MinValue and DateTime.MaxValue act as "no bound"; any other value adds an
            // inclusive filter on FDate. Each Where only composes onto the query and does not run
            // it.
            if (dateFrom!=DateTime.MinValue) {
                dbEntries = dbEntries.Where(c => c.FDate >= dateFrom);
            }
            if (dateTo != DateTime.MaxValue) {
                dbEntries = dbEntries.Where(c => c.FDate <= dateTo);
            }

            // Bill headers are narrowed to the same account book before joining, which keeps the
            // join from scanning other books.
            var dbBills = entities.TBill.Where(c => c.FIDAB == IDAB);

            // 与单据表关联，将制单人和往来单位添加到条目表上
            var dbentries1 = dbEntries.GroupJoin(dbBills,
                                dbEntry => new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDBill },
                                dbHead => new { k1 = dbHead.FIDAB, k2 = dbHead.FIDBill },
                                (dbentries, dbHeads) => new 
                                {     
                                    IDAB = dbentries.FIDAB,
                                    InvID = dbentries.FIDInv,
                                    Date = dbentries.FDate,
                                    BillNO = dbentries.FNoBill,
                                    BillID = dbentries.FIDBill,
                                    BEName = "",
                                    BENO = "",
                                    AccountName="",
                                    AccountNo = "",
                                    Qty = dbentries.FQty,
                                    Price = dbentries.FPrice*dbentries.FRate,
                                    Amount = dbentries.FCurAmount,
                                    UnitCost = dbentries.FUnitCost,
                                    Cost = dbentries.FCost,
                                    UnitCostFIFO = dbentries.FUnitCostFIFO,
                                    CostFIFO = dbentries.FCostFIFO,
                                    UnitCostLIFO = dbentries.FUnitCostLIFO,
                                    CostLIFO = dbentries.FCostLIFO,

                                    EmpID = dbHeads.FirstOrDefault().FIDEmp,
                                    BEID = dbHeads.FirstOrDefault().FIDBE
                                });

            // 与存货科目表关联，将品名、编码换入
            var dbAccts = entities.TInventory.Where(c => c.FIDAB == IDAB);

            // GroupJoin yields every outer entry even when its group is empty, so entries are not
            // dropped when no matching inventory row exists. If several rows share the key,
            // FirstOrDefault takes just one. BEName and BENO stay as empty placeholders here and
            // are filled in at the next step.
            var dbentries2 = dbentries1.GroupJoin(dbAccts,
                                dbEntry => new { k1 = dbEntry.IDAB, k2 = dbEntry.InvID },
                                dbAcct => new { k1 = dbAcct.FIDAB, k2 = dbAcct.FIDInv },
                                (dbentries1Item, dbInv) => new 
                                {     
                                    dbentries1Item.IDAB,
                                    dbentries1Item.InvID,
                                    dbentries1Item.Date,
                                    dbentries1Item.BillNO,
                                    dbentries1Item.BillID,
                                    dbentries1Item.BEID,
                                    BEName = "",
                                    BENO = "",
                                    AccountName = "",
                                    AccountNo = "",
                                    dbentries1Item.Qty,
                                    dbentries1Item.Price,
                                    dbentries1Item.Amount,
                                    dbentries1Item.UnitCost,
                                    dbentries1Item.Cost,
                                    dbentries1Item.UnitCostFIFO,
                                    dbentries1Item.CostFIFO,
                                    dbentries1Item.UnitCostLIFO,
                                    dbentries1Item.CostLIFO,
                                    dbentries1Item.EmpID,
                                    InvName = dbInv.FirstOrDefault().FName,
                                    InvNo = dbInv.FirstOrDefault().FNO,

                                    IDCategory = dbInv.FirstOrDefault().FIDCategory 
                                });
            
            // 与往来单位科目表关联，将往来单位名称换入
            var dbBusinessEntities = entities.TBusinessEntity.Where(c => c.FIDAB == IDAB);

            // The business entity id copied from the bill header is the join key here. FIDGroup is
            // carried forward as BEIDGroup only to drive the account level join that follows.
            var dbentries3 = dbentries2.GroupJoin(dbBusinessEntities,
                                dbEntry => new { k1 = dbEntry.IDAB, k2 = dbEntry.BEID },
                                dbBE => new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE },
                                (dbentries2Item, dbBEs) => new 
                                {     
                                    dbentries2Item.IDAB,
                                    dbentries2Item.InvID,
                                    dbentries2Item.Date,
                                    dbentries2Item.BillNO,
                                    dbentries2Item.BillID,
                                    dbentries2Item.BEID,
                                    AccountName = "",
                                    AccountNo = "",
                                    dbentries2Item.Qty,
                                    dbentries2Item.Price,
                                    dbentries2Item.Amount,
                                    dbentries2Item.UnitCost,
                                    dbentries2Item.Cost,
                                    dbentries2Item.UnitCostFIFO,
                                    dbentries2Item.CostFIFO,
                                    dbentries2Item.UnitCostLIFO,
                                    dbentries2Item.CostLIFO,
                                    dbentries2Item.EmpID,
                                    dbentries2Item.InvName,
                                    dbentries2Item.InvNo,
                                    dbentries2Item.IDCategory,
                                    BEName = dbBEs.FirstOrDefault().FName,
                                    BENO = dbBEs.FirstOrDefault().FNO,
                                    BEIDGroup = dbBEs.FirstOrDefault().FIDGroup
                                });

            // 与往来单位级次表关联，将级次编号换入
            var dbAccountLevels = entities.TAccountLevel.Where(c => c.FIDAB == IDAB && c.FType == beType);

            // Only account levels of the type chosen by beType take part, so the group number
            // depends on the bill type as well as the entity's group id. AccountName and AccountNo
            // are carried as empty strings through every step and reach the result unchanged.
            var dbentries4 = dbentries3.GroupJoin(dbAccountLevels,
                                dbEntry => new { k1 = dbEntry.IDAB, k2 = dbEntry.BEIDGroup },
                                dbBE => new { k1 = dbBE.FIDAB, k2 = dbBE.FIDAccountLevel },
                                (dbEntry, dbBEs) => new
                                {
                                    dbEntry.IDAB,
                                    dbEntry.InvID,
                                    dbEntry.Date,
                                    dbEntry.BillNO,
                                    dbEntry.BillID,
                                    dbEntry.BEID,
                                    AccountName = "",
                                    AccountNo = "",
                                    dbEntry.Qty,
                                    dbEntry.Price,
                                    dbEntry.Amount,
                                    dbEntry.UnitCost,
                                    dbEntry.Cost,
                                    dbEntry.UnitCostFIFO,
                                    dbEntry.CostFIFO,
                                    dbEntry.UnitCostLIFO,
                                    dbEntry.CostLIFO,
                                    dbEntry.EmpID,
                                    dbEntry.InvName,
                                    dbEntry.InvNo,
                                    dbEntry.IDCategory,
                                    dbEntry.BEName,
                                    dbEntry.BENO,
                                    BENOGroup = dbBEs.FirstOrDefault().FNO
                                });

            // 与存货类别关联，将类别名称换入
            var dbCategorys = entities.TCategory.Where(c => c.FIDAB == IDAB);

            // IDCategory comes from the inventory join and is dropped from the projection after
            // this step, since only the category name is needed in the result.
            var dbentries5 = dbentries4.GroupJoin(dbCategorys,
                                dbEntry => new { k1 = dbEntry.IDAB, k2 = dbEntry.IDCategory },
                                dbBE => new { k1 = dbBE.FIDAB, k2 = dbBE.FIDCategory },
                                (dbEntry, dbCates) => new 
                                {     
                                    dbEntry.IDAB,
                                    dbEntry.InvID,
                                    dbEntry.Date,
                                    dbEntry.BillNO,
                                    dbEntry.BillID,
                                    dbEntry.BEID,
                                    AccountName = "",
                                    AccountNo = "",
                                    dbEntry.Qty,
                                    dbEntry.Price,
                                    dbEntry.Amount,
                                    dbEntry.UnitCost,
                                    dbEntry.Cost,
                                    dbEntry.UnitCostFIFO,
                                    dbEntry.CostFIFO,
                                    dbEntry.UnitCostLIFO,
                                    dbEntry.CostLIFO,
                                    dbEntry.EmpID,
                                    dbEntry.InvName,
                                    dbEntry.InvNo,
                                    dbEntry.BEName,
                                    dbEntry.BENO,
                                    dbEntry.BENOGroup,
                                    Category = dbCates.FirstOrDefault().FName
                                });

            // 与职员关联，将职员姓名换入
            var dbEmployees = entities.TEmployee.Where(c => c.FIDAB == IDAB);
            
            // This last join projects straight into BEInvReportEntry so the query can be
            // materialized into the return type. EmpID comes from the bill header, and Agent takes
            // the employee's FName.
            var dbentries6 = dbentries5.GroupJoin(dbEmployees,
                                dbEntry => new { k1 = dbEntry.IDAB, k2 = dbEntry.EmpID },
                                dbBE => new { k1 = dbBE.FIDAB, k2 = dbBE.FIDEmp },
                                (dbEntry, dbEmps) => new BEInvReportEntry{     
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
                                    BEName = dbEntry.BEName,
                                    BENO = dbEntry.BENO,
                                    BENOGroup = dbEntry.BENOGroup,
                                    Category = dbEntry.Category,
                                    Agent = dbEmps.FirstOrDefault().FName
                               }
                            );

            // An empty string or the literal "All" means no lower bound on entity number.
            // Otherwise the comparison is an inclusive string ordering, so noFrom "A100" with noTo
            // "A199" keeps BENO "A150" but drops "A200", and "A1000" is also kept because strings
            // order character by character.
            if (noFrom.Length>0 && noFrom!="All")
                dbentries6 = dbentries6.Where(c => c.BENO.CompareTo(noFrom) >= 0);
            // Upper bound on entity number, inclusive, with the same empty or "All" rule as the
            // lower bound.
            if (noTo.Length > 0 && noTo != "All")
                dbentries6 = dbentries6.Where(c => c.BENO.CompareTo(noTo) <= 0);
            // Group number ranges use BENOGroup, which comes from the account level join. The same
            // empty or "All" rule applies as for entity numbers.
            if (groupFrom.Length > 0 && groupFrom != "All")
                dbentries6 = dbentries6.Where(c => c.BENOGroup.CompareTo(groupFrom) >= 0);
            // Upper bound on group number, inclusive.
            if (groupTo.Length > 0 && groupTo != "All")
                dbentries6 = dbentries6.Where(c => c.BENOGroup.CompareTo(groupTo) <= 0);

            // ToList is where the whole composed query runs. Rows are ordered by entity number
            // first, then by date within an entity, then by bill id, so entries of the same bill
            // on the same date stay together.
            return dbentries6.OrderBy(c => c.BENO).ThenBy(c => c.Date).ThenBy(c => c.BillID).ToList();
        }
    }
}
