/*
 * Loads one bill, looked up by id and IDAB, as a Bill model with its related names and two kinds
 * of line entries. It first checks that the TBill row exists. It then chains three group joins
 * from that row to business entity, project and employee, so a missing related row leaves a null
 * name instead of dropping the bill. Next it reads the bill's Common account entries, joined to
 * their account for the name, and its inventory entries, joined to inventory records, both ordered
 * by entry id. All queries run in one Entities context, which is disposed before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Infrastructure;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : Zero.Core.Repositories.IBillRepository
    {        
        #region IBillRepository 成员

        /// <summary>
        /// Returns one of three results: a new default Bill when id is zero or negative, null when
        /// no TBill row matches both id and IDAB, and otherwise a populated Bill. Every lookup
        /// filters on IDAB as well as on the id, so the same bill id under another IDAB is not
        /// found.
        /// </summary>
        public Bill GetInvoiceById(long IDAB, long id)
        {
            Bill b = null;

            // Non-positive ids never reach the database. For example, id = 0 returns a fresh Bill
            // whose fields and entry lists keep whatever the Bill type gives them, because this
            // path sets nothing.
            if (id <= 0)
            {
                return b = new Bill();
            }
            using (Entities db = new Entities())
            {
                // dbBill
                TBill dbBill = null;
                var resBill = db.TBillEntryAccount;
                var resBill1 = db.TBill;
                var resBill2 = db.TAccount;

                // Existence check. With IDAB = 1 and id = 5, if no such row exists the method
                // returns null before any join query runs.
                dbBill = resBill1.FirstOrDefault(c => c.FIDBill == id && c.FIDAB == IDAB);

                if (dbBill == null)
                {
                    b = null;
                    return null;
                }

                // Bill
                var resBill3 = db.TBill.Where(c => c.FIDAB == IDAB && c.FIDBill == id);

                // BusinessEntity
                var entBE = from dbbill in resBill3
                            join dbBE in db.TBusinessEntity on new { F1 = dbbill.FIDAB, F2 = dbbill.FIDBE } equals new { F1 = dbBE.FIDAB, F2 = dbBE.FIDBE }
                            into dbbillGroup
                            select new { dbBill = dbbill, dbBE = dbbillGroup.FirstOrDefault() };


                // Project
                var entProj = from dbbill in entBE
                              join dbProj in db.TProject on new { F1 = dbbill.dbBill.FIDAB, F2 = (long)dbbill.dbBill.FIDProj } equals new { F1 = dbProj.FIDAB, F2 = dbProj.FIDProj }
                              into dbbillGroup
                              select new { dbBill = dbbill.dbBill, dbBE = dbbill.dbBE, dbProj = dbbillGroup.FirstOrDefault() };

                // Employee
                var entEmp = from dbbill in entProj
                             join dbEmp in db.TEmployee on new { F1 = dbbill.dbBill.FIDAB, F2 = (long)dbbill.dbBill.FIDEmp } equals new { F1 = dbEmp.FIDAB, F2 = dbEmp.FIDEmp }
                             into dbbillGroup
                             select new { dbBill = dbbill.dbBill, dbBE = dbbill.dbBE, dbProj = dbbill.dbProj, dbEmp = dbbillGroup.FirstOrDefault() };

                // entEmp is a deferred query, so Count and each First call below evaluate it
                // against the database. Each join matches on the pair (FIDAB, key) and takes
                // FirstOrDefault of the group. A bill with no project, business entity or employee
                // therefore still yields one row, with null for that part. The (long) casts make
                // both anonymous key types identical, which join requires.
                if (entEmp.Count() != 0)
                {
                    // The lists are created here so the entry steps below can fill them.
                    b = new Bill();
                    b.AccountEntries = new List<BillEntryAccount>();
                    b.InventoryEntries = new List<BillEntryInv>();
                    //单据
                    dbBill = entEmp.First().dbBill;
                    b.IDBill = dbBill.FIDBill;
                    b.IDAB = dbBill.FIDAB;
                    b.NoBill = dbBill.FNoBill;
                    b.Cur = dbBill.FCur;
                    b.Rate = dbBill.FRate;
                    b.Date = dbBill.FDate;
                    b.Desc = dbBill.FDesc;
                    b.TaxRate = dbBill.FTaxRate;
                    b.TaxAmount = dbBill.FTaxAmount;
                    b.CreditTerm = dbBill.FCreditTerm;
                    b.IDBE = dbBill.FIDBE;
                    b.DeliveryNO = dbBill.FDeliveryNO;
                    b.PackingListNO = dbBill.FPackingListNO;
                    b.BEOrderNO = dbBill.FBEOrderNO;
                    b.OrderNO = dbBill.FOrderNO;
                    // Names are copied only when the related row was found; otherwise ProjName,
                    // BEName and EmpName keep their Bill defaults.
                    if (entEmp.First().dbProj != null)
                    {
                        b.ProjName = entEmp.First().dbProj.FName;
                    }
                    if (entEmp.First().dbBE != null)
                    {
                        b.BEName = entEmp.First().dbBE.FName;
                    }
                    if (entEmp.First().dbEmp != null)
                    {
                        b.EmpName = entEmp.First().dbEmp.FName;
                    }
                }

                // AccountEntry
                var billEntryAccount = from q in db.TBillEntryAccount
                                       where q.FIDAB == IDAB && q.FIDBill == id && q.FEntryType == (int)EntryType.Common
                                       select q;
                // Only entries whose FEntryType equals EntryType.Common are read, and ordering by
                // FEntryID fixes the order in which they are added to AccountEntries.
                var order = from q in billEntryAccount orderby q.FEntryID select q; 
                           
                //科目名称
                var accountEntries = from dbAcctEntry in order
                                     join dbAcct in db.TAccount on new { F1 = dbAcctEntry.FIDAB, F2 = dbAcctEntry.FIDAcct } equals new { F1 = dbAcct.FIDAB, F2 = dbAcct.FIDAcct }
                                     into dbAcctEntryGroup
                                     select new { dbEntry = dbAcctEntry, dbAccount = dbAcctEntryGroup };

                if (accountEntries != null)
                {
                    // Enumerating runs the joined query once. Each row becomes a new
                    // BillEntryAccount that copies the entry's columns one to one.
                    foreach (var be in accountEntries)
                    {
                        BillEntryAccount acctEntry = new BillEntryAccount();
                        acctEntry.EntryID = be.dbEntry.FEntryID;
                        	             acctEntry.IDAB= be.dbEntry.FIDAB;
                        acctEntry.IDBillEntryAccount = be.dbEntry.FIDBillEntryAccount;
                        	             acctEntry.IDBill= be.dbEntry.FIDBill;
                        	             acctEntry.BillType= be.dbEntry.FBillType;
                        	             acctEntry.NoBill= be.dbEntry.FNoBill;
                        	             acctEntry.NoNature= be.dbEntry.FNoNature;
                        	             acctEntry.IDAcct= be.dbEntry.FIDAcct;
                        	             acctEntry.Date= be.dbEntry.FDate;
                        	             acctEntry.Desc= be.dbEntry.FDesc;
                        	             acctEntry.Amount= be.dbEntry.FAmount;
                        	             acctEntry.Cur= be.dbEntry.FCur;
                        	             acctEntry.Rate= be.dbEntry.FRate;
                        	             acctEntry.CurAmount= be.dbEntry.FCurAmount;
                        	             acctEntry.DC= be.dbEntry.FDC;
                        	             acctEntry.EntryType= be.dbEntry.FEntryType;
                        	             acctEntry.RefNo= be.dbEntry.FRefNo;
                        	             acctEntry.SettleType = be.dbEntry.FSettleType;
                        // The account group is empty when no TAccount row matches (FIDAB,
                        // FIDAcct); AcctName is then left unset.
                        if (be.dbAccount.FirstOrDefault() != null)
                        {
                            acctEntry.AcctName = be.dbAccount.FirstOrDefault().FName;
                        }
                        b.AccountEntries.Add(acctEntry);
                    }
                }

                // InventoryEntry
                var billEntryInv = from q in db.TBillEntryInv
                                       where q.FIDAB == IDAB && q.FIDBill == id 
                                       select q;

                // Unlike the account entries, inventory entries are not filtered by entry type.
                // Every row for this IDAB and bill is read, ordered by FEntryID.
                var order1 = from q in billEntryInv orderby q.FEntryID select q;

                var invEntries = from dbBillEntry in order1
                                    join dbInv in db.TInventory on new { F1 = dbBillEntry.FIDAB, F2 = dbBillEntry.FIDInv } equals new { F1 = dbInv.FIDAB, F2 = dbInv.FIDInv }
                                    into dbInvGroup
                                    select new { dbEntry = dbBillEntry, dbInv = dbInvGroup };

                if (invEntries != null)
                {
                    // ToList runs the query and replaces the empty list created earlier, so
                    // InventoryEntries holds the entries in FEntryID order. Inventory number, name
                    // and image come from the first TInventory row matching (FIDAB, FIDInv).
                    b.InventoryEntries = (from q in invEntries
                                         select new BillEntryInv
                                         {
                                             Desc = q.dbEntry.FDesc,
                                             Location = q.dbEntry.FLocation,
                                             Price = q.dbEntry.FPrice,
                                             Qty = q.dbEntry.FQty,
                                             Amount = q.dbEntry.FAmount,
                                             EntryID = q.dbEntry.FEntryID,
                                             AccountEntryID = q.dbEntry.FAccountEntryID,
                                             IDInv = q.dbEntry.FIDInv,
                                             ReturnEntryID = q.dbEntry.FReturnEntryID,
                                             ReturnBillID = q.dbEntry.FReturnBillID,
                                             RefNo = q.dbEntry.FRefNo,
                                             SettleType = q.dbEntry.FSettleType,
                                             InvNO = q.dbInv.FirstOrDefault().FNO,
                                             InvName = q.dbInv.FirstOrDefault().FName,
                                             InvImage = q.dbInv.FirstOrDefault().FImage,
                                             IDBillEntryInv = q.dbEntry.FIDBillEntryInv,
                                             Discount = q.dbEntry.FDiscount,
                                             DisAmount = q.dbEntry.FDisAmount
                                         }).ToList();
                }
            }

            // For a positive id whose bill row exists, b carries the header fields, the found
            // names and both entry lists.
            return b;
        }

        #endregion
    }
}
