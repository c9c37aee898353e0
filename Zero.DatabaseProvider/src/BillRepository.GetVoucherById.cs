/*
 * Loads one voucher for a given account set and bill ID. The bill row is left-joined to its
 * project and employee to fill the voucher header. The bill's entry rows are then left-joined to
 * accounts, sorted, and turned into the voucher's entries. Entry rows that share debit/credit
 * flag, bill, account and entry-account ID are merged into one entry, and their amounts are
 * summed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        /// <summary>
        /// 根据帐套ID、凭证ID得到明细内容（分录对象）
        /// </summary>
        public Voucher GetVoucherById(long IDAB, long id)
        {
            Voucher voucher = null;

            // Each join uses 'into' followed by FirstOrDefault, so it acts as a left outer join: a
            // bill with no matching project or employee still yields a row, with that side null.
            // Every key pairs the account set ID with the foreign ID.
            var dbbilljoin = from dbbill in entities.TBill
                             where dbbill.FIDAB == IDAB && dbbill.FIDBill == id
                             join dbproj in entities.TProject
                             on new { k1 = dbbill.FIDAB, k2 = dbbill.FIDProj } equals new { k1 = dbproj.FIDAB, k2 = dbproj.FIDProj } into dbbillGroup
                             select new { dbBill = dbbill, dbProj = dbbillGroup.FirstOrDefault() } into b
                             join dbemp in entities.TEmployee
                             on new { k1 = b.dbBill.FIDAB, k2 = b.dbBill.FIDEmp } equals new { k1 = dbemp.FIDAB, k2 = dbemp.FIDEmp } into dbbillGroup
                             select new { dbBill = b.dbBill, dbProj = b.dbProj, dbEmp = dbbillGroup.FirstOrDefault() };

            // Only the first joined row is used; any further rows matching the same keys are
            // ignored.
            var bill = dbbilljoin.FirstOrDefault();
            if (bill !=null)
            {
                voucher = new Voucher();
                voucher.Entries = new List<BillEntryAccount>();
                voucher.IDBill = bill.dbBill.FIDBill;
                voucher.VoucherType = bill.dbBill.FBillType;
                voucher.IDAB = bill.dbBill.FIDAB;
                voucher.Rate = bill.dbBill.FRate;
                voucher.Cur = bill.dbBill.FCur;
                voucher.Desc = bill.dbBill.FDesc;
                voucher.NoVoucher = bill.dbBill.FNoBill;
                voucher.Date = bill.dbBill.FDate;
                // Names are copied only when the outer join found a match; otherwise they keep
                // their defaults.
                if (bill.dbEmp != null)
                {
                    voucher.EmpName = bill.dbEmp.FName;
                }
                if (bill.dbProj != null)
                {
                    voucher.ProjName = bill.dbProj.FName;
                }
            }

            // Each entry row carries its whole group of matching accounts. Sorting by FDC
            // descending, then FEntryID, fixes the order in which entries are added to the list.
            var dbbillEntry = from dbAcctEntry in entities.TBillEntryAccount
                                  where dbAcctEntry.FIDAB == IDAB && dbAcctEntry.FIDBill == id
                                  join dbAcct in entities.TAccount
                                  on new { k1 = dbAcctEntry.FIDAB, k2 = dbAcctEntry.FIDAcct } equals new { k1 = dbAcct.FIDAB, k2 = dbAcct.FIDAcct } into dbAcctEntryGroup
                                  select new { dbEntry = dbAcctEntry, dbAccount = dbAcctEntryGroup } into entryGroup
                                  orderby entryGroup.dbEntry.FDC descending, entryGroup.dbEntry.FEntryID
                                  select entryGroup;

            //转存对象
            foreach (var dbentry in dbbillEntry)
            {
                    Zero.Core.Model.BillEntryAccount entry = new Zero.Core.Model.BillEntryAccount();
                    var tbillentry = dbentry.dbEntry;
                    bool empty = true;
                    // Looks for an entry already built with the same DC, bill, account and
                    // entry-account ID. A match replaces the freshly created object so the rows
                    // merge into it.
                    var find = voucher.Entries.Where(x => x.DC == tbillentry.FDC && x.IDBill == tbillentry.FIDBill && x.IDAcct == tbillentry.FIDAcct && x.IDBillEntryAccount==tbillentry.FIDBillEntryAccount);
                    if (find.Count() > 0)
                    {
                        entry = find.FirstOrDefault();
                        empty = false;
                    }

                    // The description is taken only from the first row of a merged group.
                    if (empty)
                    {
                        entry.Desc = tbillentry.FDesc;
                    }

                    entry.EntryID = tbillentry.FEntryID;
                    entry.IDAB = tbillentry.FIDAB;
                    entry.IDBillEntryAccount = tbillentry.FIDBillEntryAccount;
                    entry.IDBill = tbillentry.FIDBill;
                    entry.BillType = tbillentry.FBillType;
                    entry.NoBill = tbillentry.FNoBill;
                    entry.NoNature = tbillentry.FNoNature;
                    entry.IDAcct = tbillentry.FIDAcct;
                    entry.Date = tbillentry.FDate;
                    // Amounts accumulate across merged rows: rows of 100 and 50 with the same key
                    // give one entry with Amount 150. CurAmount sums the same way, while the other
                    // fields take the last row's values.
                    entry.Amount += tbillentry.FAmount;
                    entry.Cur = tbillentry.FCur;
                    entry.Rate = tbillentry.FRate;
                    entry.CurAmount += tbillentry.FCurAmount;
                    entry.DC = tbillentry.FDC;
                    entry.EntryType = tbillentry.FEntryType;
                    entry.RefNo = tbillentry.FRefNo;
                    // The account name is "number name" from the first matching account, and is
                    // left unset when no account row joined.
                    if (dbentry.dbAccount.FirstOrDefault() != null)
                    {
                        entry.AcctName = dbentry.dbAccount.FirstOrDefault().FNO + " " + dbentry.dbAccount.FirstOrDefault().FName;
                    }
                    if (empty)
                    {
                        // Only new entries are added, because merged ones are already in the list.
                        voucher.Entries.Add(entry);
                    }
            }


            return voucher;
        }

    }
}
