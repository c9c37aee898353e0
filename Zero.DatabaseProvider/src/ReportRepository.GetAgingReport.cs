/*
 * Builds an aging list of open bills for one account book as of a cutoff date. Bills of the
 * requested business type are joined lazily, as one IQueryable, with their settlement entries,
 * their business entity and that entity's account-level group, then narrowed by optional
 * entity-number and group-number ranges. Each bill whose remaining balance is nonzero becomes one
 * entry with its due date and days past due. The result is sorted by entity number, bill date and
 * bill ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Zero.Core.Repositories;
using System.Data.Entity.Core.Objects;
using System.Data;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        public List<AgingReportEntry> GetAgingReport(long IDAB, string type, DateTime dateTo, string noFrom, string noTo, long IDEmp, string groupFrom, string groupTo)
        {
            var entries = new List<AgingReportEntry>();
            string nature = "";
            string taxNature = AccountNature.TaxReceivable;
            // Chooses which TBusinessEntity and TAccountLevel rows join by FType: -1 for invoices,
            // 1 for purchases, 2 for expenses.
            int beType = -1;
            if (type == BusinessType.Invoice)
            {
                nature = AccountNature.AccountsReceivable;
                taxNature = AccountNature.TaxPayable;
                beType = -1;
            }
            else if (type == BusinessType.Purchase)
            {
                nature = AccountNature.AccountsPayable;
                beType = 1;
            }
            else if (type == BusinessType.Expenses)
            {
                nature = AccountNature.AccruedExpenses;
                beType = 2;
            }
            else
            {
                // Any other type returns null rather than an empty list, so callers must check for
                // null.
                return null;
            }


            // Only bills linked to an entity (FIDBE > 0) and dated on or before dateTo are kept;
            // an IDEmp of zero or less leaves out the employee filter.
            IQueryable<TBill> dbInvoices = entities.TBill.Where(c => c.FIDAB == IDAB && c.FIDBE > 0 && c.FBillType == type && c.FDate <= dateTo);
            if (IDEmp > 0) dbInvoices = dbInvoices.Where(c => c.FIDEmp == IDEmp);
            dbInvoices = dbInvoices.OrderBy(c => c.FDate);

            // Entries are also cut off at dateTo, so payments made after the cutoff do not reduce
            // a bill's balance.
            var dbSettle = entities.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FDate <= dateTo);

            // Matches each bill to the entries whose FIDSettle is that bill's ID in the same book;
            // a bill with no such entries gets an empty group.
            var settles = dbInvoices.GroupJoin(dbSettle,
                dbInv => new { k1 = dbInv.FIDAB, k2 = dbInv.FIDBill },
                dbEntry => new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDSettle },
                (dbInv, dbAccountGroup) => new { FIDAB = dbInv.FIDAB, FIDBill = dbInv.FIDBill, FNoBill = dbInv.FNoBill, FCur = dbInv.FCur, FRate = dbInv.FRate, FDate = dbInv.FDate, FDesc = dbInv.FDesc, FAmount = dbInv.FAmount, FCurAmount = dbInv.FCurAmount, FTaxAmount = dbInv.FTaxAmount, FSettleAmount = dbInv.FSettleAmount, FPayAmount = dbInv.FPayAmount, FBillType = dbInv.FBillType, payEntries = dbAccountGroup, FIDBE = dbInv.FIDBE, FIsBalance = dbInv.FIsBalance, FCreditTerm = dbInv.FCreditTerm });

            var dbBEs = entities.TBusinessEntity.Where(c => c.FIDAB == IDAB && (Int32)c.FType == beType);

            // BE is the first entity of the selected type with the bill's FIDBE, or null when none
            // matches.
            var joindata = settles.GroupJoin(dbBEs,
                a => new { k1 = a.FIDAB, k2 = a.FIDBE },
                b => new { k1 = b.FIDAB, k2 = b.FIDBE },
                (dbInv, dbBE) => new { FIDAB = dbInv.FIDAB, FIDBill = dbInv.FIDBill, FNoBill = dbInv.FNoBill, FCur = dbInv.FCur, FRate = dbInv.FRate, FDate = dbInv.FDate, FDesc = dbInv.FDesc, FAmount = dbInv.FAmount, FCurAmount = dbInv.FCurAmount, FTaxAmount = dbInv.FTaxAmount, FSettleAmount = dbInv.FSettleAmount, FPayAmount = dbInv.FPayAmount, FBillType = dbInv.FBillType, payEntries = dbInv.payEntries, FIDBE = dbInv.FIDBE, FIsBalance = dbInv.FIsBalance, FCreditTerm = dbInv.FCreditTerm, BE = dbBE.FirstOrDefault() });


            var dbALs = entities.TAccountLevel.Where(c => c.FIDAB == IDAB && (Int32)c.FType == beType);

            var joinModel = joindata.GroupJoin(dbALs,
                a => new { k1 = a.FIDAB, k2 = a.BE.FIDGroup },
                b => new { k1 = b.FIDAB, k2 = b.FIDAccountLevel },
                (dbInv, dbAL) => new { FIDAB = dbInv.FIDAB, FIDBill = dbInv.FIDBill, FNoBill = dbInv.FNoBill, FCur = dbInv.FCur, FRate = dbInv.FRate, FDate = dbInv.FDate, FDesc = dbInv.FDesc, FAmount = dbInv.FAmount, FCurAmount = dbInv.FCurAmount, FTaxAmount = dbInv.FTaxAmount, FSettleAmount = dbInv.FSettleAmount, FPayAmount = dbInv.FPayAmount, FBillType = dbInv.FBillType, payEntries = dbInv.payEntries, FIDBE = dbInv.FIDBE, FIsBalance = dbInv.FIsBalance, FCreditTerm = dbInv.FCreditTerm, BE = dbInv.BE, FNOGroup = dbAL.FirstOrDefault().FNO });

            // A bound applies only when it is nonempty and not one of the sentinel words; these
            // are string comparisons, so "A10" falls before "A9". A null bound throws on Length.
            if (noFrom.Length > 0 && noFrom != "All" && noFrom != "所有" && noFrom != "所有")
            {
                joinModel = joinModel.Where(c => c.BE.FNO.CompareTo(noFrom) >= 0);
            }
            if (noTo.Length > 0 && noTo != "All" && noTo != "所有" && noTo != "所有")
            {
                joinModel = joinModel.Where(c => c.BE.FNO.CompareTo(noTo) <= 0);
            }

            if (groupFrom.Length > 0 && groupFrom != "All" && groupFrom != "所有" && groupFrom != "所有")
            {
                joinModel = joinModel.Where(c => c.FNOGroup.CompareTo(groupFrom) >= 0);
            }
            if (groupTo.Length > 0 && groupTo != "All" && groupTo != "所有" && groupTo != "所有")
            {
                joinModel = joinModel.Where(c => c.FNOGroup.CompareTo(groupTo) <= 0);
            }


            // Count runs its own query, and the foreach below runs the joined query again.
            if (joinModel.Count() > 0)
            {
                List<TBill> bills = new List<TBill>();
                string beName = "";
                string beNumber = "";
                foreach (var be in joinModel)
                {
                    decimal entryAmount = 0; //其他核销的金额
                    decimal creditMemoAmount = 0; //贷项通知单
                    // Reset for each bill so that a bill without an entity does not carry over the
                    // previous bill's name and number.
                    beName = "";
                    beNumber = "";

                    // Only entries with a nonzero FIsPay count as payments against the bill.
                    entryAmount = be.payEntries.Where(c => c.FIsPay != 0).Sum(c => c.FCurAmount);
                    // Remaining balance is FCurAmount + FTaxAmount - FSettleAmount - entryAmount.
                    // For example, 1000 + 130 - 300 - 830 = 0 drops the bill, and a payment of 500
                    // instead leaves 330 to list. Negative balances are listed too.
                    if (be.FCurAmount + be.FTaxAmount - be.FSettleAmount - entryAmount != 0 || (be.FCurAmount + be.FTaxAmount - be.FSettleAmount - entryAmount == 0 && creditMemoAmount != 0))
                    {
                        if (be.BE != null)
                        {
                            beName = be.BE.FName;
                            beNumber = be.BE.FNO;
                        }
                        // DueDate adds FCreditTerm days to the bill date. RemainDay counts the
                        // days from that due date to dateTo, so a bill dated 10 days before dateTo
                        // with a 30-day term gets -20 (not yet due).
                        entries.Add(new AgingReportEntry()
                        {
                            Amount = be.FCurAmount + be.FTaxAmount - entryAmount - creditMemoAmount - be.FSettleAmount,
                            BEID = be.FIDBE,
                            BEName = beName,
                            BENO = beNumber,
                            BillID = be.FIDBill,
                            BillNO = be.FNoBill,
                            Date = be.FDate,
                            DueDate = be.FDate.AddDays(be.FCreditTerm) ,
                            RemainDay = dateTo.Subtract(be.FDate.AddDays(be.FCreditTerm)).Days,
                            IsBalance = be.FIsBalance
                        });
                    }
                }
            }
            
            // Entries without an entity have an empty BENO and sort first.
            var data = entries.OrderBy(c => c.BENO).ThenBy(c=> c.Date).ThenBy(c=>c.BillID).ToList();
            return data;
        }

    }
}
