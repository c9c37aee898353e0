/*
 * Builds a movement report of bill entry lines for one account book, identified by IDAB, and one
 * business type. The method starts from the entry table and chains three left-style joins: to the
 * bill head, to the business entity, then to the account level that gives the entity's group
 * number. It then narrows the result by the optional number and group ranges and sorts it. Each
 * step only composes a deferred query, and nothing is read until the final ToList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using System.Linq.Expressions;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository:IReportRepository
    {
        /// <summary>
        /// The string range arguments are read through Length, so none of them may be null; an
        /// empty string or "All" means that bound is not applied.
        /// </summary>
        public List<MovementReportEntry> GetMovementReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo,
            string noFrom, string noTo, string groupFrom, string groupTo)
        {
            // These defaults of nature AccountsReceivable and level type 0 apply to any type value
            // that none of the branches below matches.
            short beType = 0;
            string noNature = AccountNature.AccountsReceivable;
            if (type == BusinessType.Purchase)
            {
                noNature = AccountNature.AccountsPayable;
                beType = 1;
            }
            else if (type == BusinessType.Expenses)
            {
                noNature = AccountNature.AccruedExpenses;
                beType = 2;
            }
            else if (type == BusinessType.Invoice)
            {
                noNature = AccountNature.AccountsReceivable;
                beType = -1;
            }

            // An entry qualifies when either its bill type or its settle type equals type, so
            // settling documents show up alongside the bills they settle.
            var dbEntries = from c in entities.TBillEntryAccount
                            where c.FIDAB == IDAB && c.FNoNature == noNature && (c.FBillType == type || c.FSettleType == type)
                            select c;
            // DateTime.MaxValue works as a sentinel for no upper date bound; the bound is
            // inclusive.
            if (dateTo != DateTime.MaxValue) dbEntries = from c in dbEntries
                                                         where c.FDate <= dateTo
                                                         select c;


            var dbHeads = from c in entities.TBill
                          where c.FIDAB == IDAB
                          select c;
            // GroupJoin on the composite (IDAB, bill id) key, followed by FirstOrDefault, takes
            // the first matching head for each entry, so each entry stays one row. BEName and BENO
            // are empty placeholders that the next join fills.
            var dbEntriesAll = dbEntries.GroupJoin(dbHeads, dbEntry => new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDBill }, dbHead => new { k1 = dbHead.FIDAB, k2 = dbHead.FIDBill },
                (dbentries, billHeads) => new
                {
                    IDAB = dbentries.FIDAB,
                    Date = dbentries.FDate,
                    BillNO = dbentries.FNoBill,
                    BillID = dbentries.FIDBill,
                    BillType = dbentries.FBillType,
                    BEID = billHeads.FirstOrDefault().FIDBE,
                    BEName = "",
                    BENO = "",
                    Amount = dbentries.FAmount,
                    AmountCur = dbentries.FCurAmount,
                    Cur = billHeads.FirstOrDefault().FCur,
                    Rate = billHeads.FirstOrDefault().FRate,
                    DC = dbentries.FDC,
                    Desc = billHeads.FirstOrDefault().FDesc
                }
                 );
            var dbBEs = from c in entities.TBusinessEntity
                        where c.FIDAB == IDAB
                        select c;
            // Looks up the business entity by (IDAB, BEID) to get its name and number, and the
            // group id used to reach the account level.
            var dbEntriesAll1 = dbEntriesAll.GroupJoin(dbBEs, dbEntry => new { k1 = dbEntry.IDAB, k2 = dbEntry.BEID }, dbBE => new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE },
                (dbentries, businessEntities) => new
                {
                    IDAB = dbentries.IDAB,
                    Date = dbentries.Date,
                    BillNO = dbentries.BillNO,
                    BillID = dbentries.BillID,
                    BillType = dbentries.BillType,
                    BEID = dbentries.BEID,
                    BEName = businessEntities.FirstOrDefault().FName,
                    BENO = businessEntities.FirstOrDefault().FNO,
                    BEIDGroup = businessEntities.FirstOrDefault().FIDGroup,
                    Amount = dbentries.Amount,
                    AmountCur = dbentries.AmountCur,
                    Cur = dbentries.Cur,
                    Rate = dbentries.Rate,
                    DC = dbentries.DC,
                    Desc = dbentries.Desc
                }
                 );
            // Level rows are limited to beType, so the same group id resolves against the level
            // table for this report's type only.
            var dbBElevels = from c in entities.TAccountLevel
                             where c.FIDAB == IDAB && c.FType == beType
                             select c;
            // The last join projects into MovementReportEntry and takes BENOGroup from the first
            // matching level row.
            var dbEntriesAll2 = dbEntriesAll1.GroupJoin(dbBElevels, dbEntry => new { k1 = dbEntry.IDAB, k2 = dbEntry.BEIDGroup }, dbBE => new { k1 = dbBE.FIDAB, k2 = dbBE.FIDAccountLevel },
                (dbentries, levels) => new MovementReportEntry
                {
                    IDAB = dbentries.IDAB,
                    Date = dbentries.Date,
                    BillNO = dbentries.BillNO,
                    BillID = dbentries.BillID,
                    BillType = dbentries.BillType,
                    BEID = dbentries.BEID,
                    BEName = dbentries.BEName,
                    BENO = dbentries.BENO,
                    BENOGroup = levels.FirstOrDefault().FNO,
                    Amount = dbentries.Amount,
                    AmountCur = dbentries.AmountCur,
                    Cur = dbentries.Cur,
                    Rate = dbentries.Rate,
                    DC = dbentries.DC,
                    Desc = dbentries.Desc
                }
                 );
            // Drops rows whose bill head gave no positive entity id, so every row in the report
            // belongs to a business entity.
            dbEntriesAll2 = from c in dbEntriesAll2
                            where c.BEID > 0
                            select c;
            // Number bounds are inclusive string comparisons, not numeric ones. For example,
            // noFrom "C010" and noTo "C020" keep "C015" but drop "C0200", which sorts after
            // "C020".
            if (noFrom.Length > 0 && noFrom != "All") dbEntriesAll2 = from c in dbEntriesAll2
                                                                      where c.BENO.CompareTo(noFrom) >= 0
                                                                      select c;
            if (noTo.Length > 0 && noTo != "All") dbEntriesAll2 = from c in dbEntriesAll2
                                                                  where c.BENO.CompareTo(noTo) <= 0
                                                                  select c;

            // Group bounds work like the number bounds, but they test the group number taken from
            // the account level.
            if (groupFrom.Length > 0 && groupFrom != "All") dbEntriesAll2 = from c in dbEntriesAll2
                                                                            where c.BENOGroup.CompareTo(groupFrom) >= 0
                                                                            select c;

            if (groupTo.Length > 0 && groupTo != "All") dbEntriesAll2 = from c in dbEntriesAll2
                                                                        where c.BENOGroup.CompareTo(groupTo) <= 0
                                                                        select c;

            // Sorting by entity number, then date, then bill id keeps each entity's movements
            // together in time order, and ToList runs the whole composed query once.
            return (from c in dbEntriesAll2
                    orderby c.BENO, c.Date, c.BillID
                    select c).ToList<MovementReportEntry>();


        }
    }
}
