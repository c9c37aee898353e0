/*
 * Loads one voucher for a given IDAB and bill ID and attaches its account entries. A first query
 * reads the bill with its optional project and employee, and fills the Voucher's header fields. A
 * second query reads the bill's entry rows, each with its optional account, and folds them into
 * the voucher's Entries list. Rows that share account and DC become one entry whose amounts are
 * summed.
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


        public Voucher GetVoucherById(long IDAB, long id)
        {
            Voucher result = null;

            // Both joins are group joins followed by FirstOrDefault, so they act as left outer
            // joins. A bill with no matching project or employee still comes back, with that side
            // null. Each key pairs IDAB with the other ID, so a match needs both to agree.
            var db = (from dbbill in
                          (from dbbill in entities.TBill
                           where dbbill.FIDAB == IDAB
                           && dbbill.FIDBill == id
                           join dbProj in entities.TProject on new { k1 = dbbill.FIDAB, k2 = dbbill.FIDProj } equals new { k1 = dbProj.FIDAB, k2 = dbProj.FIDProj } into dbbillGroup
                           select new
                           {
                               dbBill = dbbill,
                               dbProj = dbbillGroup.FirstOrDefault()
                           })
                      join dbEmp in entities.TEmployee on new { k1 = dbbill.dbBill.FIDAB, k2 = dbbill.dbBill.FIDEmp } equals new { k1 = dbEmp.FIDAB, k2 = dbEmp.FIDEmp } into dbbillGroup
                      select new
                      {
                          dbBill = dbbill.dbBill,
                          dbProj = dbbill.dbProj,
                          dbEmp = dbbillGroup.FirstOrDefault()
                      }).
                        FirstOrDefault();

            // When no bill matches, result stays null and no header fields are set.
            if (db != null)
            {
                result = new Voucher();
                result.Entries = new List<BillEntryAccount>();
                result.IDBill = db.dbBill.FIDBill;
                result.VoucherType = db.dbBill.FBillType;
                result.IDAB = db.dbBill.FIDAB;
                result.Rate = db.dbBill.FRate;
                result.Cur = db.dbBill.FCur;
                result.Desc = db.dbBill.FDesc;
                result.NoVoucher = db.dbBill.FNoBill;
                result.Date = db.dbBill.FDate;
                if (db.dbEmp != null)
                {
                    result.EmpName = db.dbEmp.FName;
                }
                if (db.dbProj != null)
                {
                    result.ProjName = db.dbProj.FName;
                }
            }

            // Entry rows are filtered by the same IDAB and bill ID. The account group is kept
            // whole and read later, so a row with no matching account still appears.
            var tbillentrys = (from dbAcctEntry in entities.TBillEntryAccount
                               where dbAcctEntry.FIDAB == IDAB
                               && dbAcctEntry.FIDBill == id
                               join dbAcct in entities.TAccount on
                               new { k1 = dbAcctEntry.FIDAB, k2 = dbAcctEntry.FIDAcct } equals new { k1 = dbAcct.FIDAB, k2 = dbAcct.FIDAcct } into dbAcctEntryGroup
                               select new
                               {
                                   dbEntry = dbAcctEntry,
                                   dbAccount = dbAcctEntryGroup
                               }).
                               OrderByDescending(c => c.dbEntry.FDC).
                               ThenBy(c => c.dbEntry.FEntryID);
            // Rows arrive sorted by DC descending, then EntryID ascending. Within one account and
            // DC, the row with the lowest EntryID is therefore seen first, and it creates the
            // entry that later rows merge into.
            foreach (var item in tbillentrys)
            {
                BillEntryAccount entry = new BillEntryAccount();

                var tbillentry = item.dbEntry;
                bool flag = true;
                // Looks for an entry already in the list with the same IDAB, bill, account and DC,
                // so a duplicate row merges into it instead of being added.
                IEnumerable<BillEntryAccount> entryexists = from e in result.Entries
                                                            where e.IDAB == tbillentry.FIDAB
                                                            && e.IDBill == tbillentry.FIDBill
                                                            && e.IDAcct == tbillentry.FIDAcct
                                                            && e.DC == tbillentry.FDC
                                                            select e;

                if (entryexists.Count() > 0)
                {
                    entry = entryexists.FirstOrDefault();
                    flag = false;
                }
                // Desc is set only when a new entry is made, so a merged entry keeps the first
                // row's description.
                if (flag)
                {
                    entry.Desc = tbillentry.FDesc;
                }
                // Every other scalar field is overwritten by the latest row, while Amount and
                // CurAmount accumulate. For example, two rows with Amount 100 and 50 under one
                // account and DC give one entry with Amount 150 and the EntryID of the second row.
                entry.EntryID = tbillentry.FEntryID;
                entry.IDAB = tbillentry.FIDAB;
                entry.IDBillEntryAccount = tbillentry.FIDBillEntryAccount;
                entry.IDBill = tbillentry.FIDBill;
                entry.BillType = tbillentry.FBillType;
                entry.NoBill = tbillentry.FNoBill;
                entry.NoNature = tbillentry.FNoNature;
                entry.IDAcct = tbillentry.FIDAcct;
                entry.Date = tbillentry.FDate;
                entry.Amount += tbillentry.FAmount;
                entry.Cur = tbillentry.FCur;
                entry.Rate = tbillentry.FRate;
                entry.CurAmount += tbillentry.FCurAmount;
                entry.DC = tbillentry.FDC;
                entry.EntryType = tbillentry.FEntryType;
                entry.RefNo = tbillentry.FRefNo;
                entry.VoucherNo = tbillentry.FVoucherNo;
                if (item.dbAccount.FirstOrDefault() != null)
                {
                    // Joins the account number and name with a space; for example, FNO "1001" and
                    // FName "Cash" give "1001 Cash".
                    entry.AcctName = item.dbAccount.FirstOrDefault().FNO + " " + item.dbAccount.FirstOrDefault().FName;
                }
                // Only new entries are added. Reused ones are already in the list and were changed
                // in place.
                if (flag)
                {
                    result.Entries.Add(entry);
                }
            }

            return result;
        }
    }
}
