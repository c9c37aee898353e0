/*
 * Loads one bill, looked up by IDAB and bill id, from the Entities context and maps it into a Bill
 * that carries its account and inventory entries. It first checks that the bill row exists. It
 * then left-joins the bill to its business entity, project and employee, and copies the bill's
 * columns and the matched names. Next it loads the account entries of three entry types, each
 * left-joined to TAccount for its name, and finally the inventory entries. All queries run inside
 * one context, which is disposed when the method returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Zero.Core.Repositories;
using Zero.Core.Model;
using Zero.Core.Infrastructure;


namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository 
    {
        public Bill GetBillById(long IDAB, long id)
        {
            Bill dbBill = null;
            if (id <= 0)
                return dbBill = new Bill() ;
            using (var context = new Entities())
            {
                TBill bill = null;

                var entryInvQuery = context.TBillEntryAccount;
                var entryInv2Query = context.TBill;
                var entryInvQuery3 = context.TAccount;


                // The lookup needs both IDAB and the bill id to match, so a bill with the same id
                // under another IDAB is not found and null is returned.
                bill = entryInv2Query.FirstOrDefault(c=>c.FIDBill==id && c.FIDAB == IDAB);
                if (bill == null)
                {
                    dbBill = null;
                    return null;
                }

                var tbill = context.TBill.Where(c => c.FIDAB==IDAB && c.FIDBill==id);
                var TBE = context.TBusinessEntity;

                // A group join followed by FirstOrDefault works as a left outer join. The bill row
                // is kept even when no business entity matches, and dbBE is then null. The key
                // pairs FIDAB with FIDBE, so the match stays within the same IDAB.
                var query1 = from dbbill in tbill
                             join dbBE in TBE on new { f1 = dbbill.FIDAB, f2 = dbbill.FIDBE } equals new { f1 = dbBE.FIDAB, f2 = dbBE.FIDBE }
                              into dbbillGroup
                             select new
                             {
                                 dbBill = dbbill,
                                 dbBE = dbbillGroup.FirstOrDefault()
                             };

                var TProject = context.TProject;
                // This is the same left-join pattern for the project, keyed on FIDAB and FIDProj,
                // so dbProj is null when the bill has no matching project.
                var query2 = from dbbill in query1
                             join dbProj in TProject on new { f1 = dbbill.dbBill.FIDAB, f2 = dbbill.dbBill.FIDProj } equals new { f1 = dbProj.FIDAB, f2 = dbProj.FIDProj }
                              into dbbillGroup
                             select new
                             {
                                 dbBill = dbbill.dbBill,
                                 dbBE = dbbill.dbBE,
                                 dbProj = dbbillGroup.FirstOrDefault()
                             };
                var TEmployee = context.TEmployee;
                // This is the same left-join pattern for the employee, keyed on FIDAB and FIDEmp.
                var query3 = from dbbill in query2
                             join dbEmp in TEmployee on new {f1=dbbill.dbBill.FIDAB,f2= dbbill.dbBill.FIDEmp} equals new { f1 = dbEmp.FIDAB, f2 = dbEmp.FIDEmp }
                             into dbbillGroup
                             select new
                             {
                                 dbBill = dbbill.dbBill,
                                 dbBE = dbbill.dbBE,
                                 dbProj = dbbill.dbProj,
                                 dbEmp = dbbillGroup.FirstOrDefault()
                             };
                // Count runs the joined query on the database, and each later query3.First() call
                // runs it again rather than reusing a loaded row.
                if (query3.Count() != 0)
                {
                    dbBill = new Bill();
                    // Both lists are created here so the entry loop below can add to
                    // AccountEntries, and so InventoryEntries exists before it is replaced at the
                    // end.
                    dbBill.AccountEntries = new List<BillEntryAccount>();
                    dbBill.InventoryEntries = new List<BillEntryInv>();

                    bill = query3.First().dbBill;
                    dbBill.IDBill = bill.FIDBill;
                    dbBill.IDAB = bill.FIDAB;
                    dbBill.NoBill = bill.FNoBill;
                    dbBill.Cur = bill.FCur;
                    dbBill.Rate = bill.FRate;
                    dbBill.Date = bill.FDate;
                    dbBill.Desc = bill.FDesc;
                    dbBill.TaxRate = bill.FTaxRate;
                    dbBill.CreditTerm = bill.FCreditTerm;
                    // IDBE is always copied from the bill, while BEName and BENO are set below
                    // only when a business entity row matched.
                    dbBill.IDBE = bill.FIDBE;
                    dbBill.IsRecurring = bill.FIsRecurring;
                    dbBill.IDRecurringBy = bill.FIDRecurringBy;
                    dbBill.Frequency = bill.FFrequency;
                    dbBill.Start = bill.FStart;
                    dbBill.End = bill.FEnd;
                    dbBill.RecurringDesc = bill.FRecurringDesc;
                    dbBill.Amount = bill.FAmount;
                    dbBill.OrderNO = bill.FOrderNO;
                    dbBill.BEOrderNO = bill.FBEOrderNO;
                    dbBill.DeliveryNO = bill.FDeliveryNO;
                    dbBill.PackingListNO = bill.FPackingListNO;
                    dbBill.IDAcctBalance = bill.FIDAcctBalance;
                    // IDProj, ProjName and ProjNO are set only when a project matched; otherwise
                    // they keep whatever Bill's constructor leaves. The employee block below
                    // follows the same rule.
                    if (query3.First().dbProj != null)
                    {
                        dbBill.ProjName = query3.First().dbProj.FName;
                        dbBill.ProjNO = query3.First().dbProj.FNO;
                        dbBill.IDProj = bill.FIDProj;
                    }
                    if (query3.First().dbBE != null)
                    {
                        dbBill.BEName = query3.First().dbBE.FName;
                        dbBill.BENO = query3.First().dbBE.FNO;
                    }
                    if (query3.First().dbEmp != null)
                    {
                        dbBill.EmpName = query3.First().dbEmp.FName;
                        dbBill.EmpNO = query3.First().dbEmp.FNO;
                        dbBill.IDEmp = bill.FIDEmp;
                    }
                }

                // Only entries of type Common, Settle or ReturnCommon become account entries; rows
                // of other types with the same bill id are left out.
                var ent = entryInvQuery.Where(q => q.FIDAB == IDAB && q.FIDBill == id &&
                    (q.FEntryType == (int)EntryType.Common ||
                    q.FEntryType == (int)EntryType.Settle ||
                    q.FEntryType == (int)EntryType.ReturnCommon  ));
                // Ordering by FEntryID makes AccountEntries follow entry order. For example,
                // entries 3, 1, 2 are added as 1, 2, 3.
                var ent1 = from q in ent
                               orderby q.FEntryID
                               select q;

                var TF = context.TAccount;


                // dbAccount holds the whole group of matching accounts, not a single row. The loop
                // takes its first element, and it is empty when FIDAcct has no account under the
                // same IDAB.
                var query4 = from dbAcctEntry in ent1
                             join dbAcct in TF on new { f1 = dbAcctEntry.FIDAB, f2 = dbAcctEntry.FIDAcct } equals new { f1 = dbAcct.FIDAB, f2 = dbAcct.FIDAcct }
                              into dbAcctEntryGroup
                             select new
                             {
                                 dbEntry = dbAcctEntry,
                                 dbAccount = dbAcctEntryGroup
                             };

                // Enumerating query4 sends the query to the database here, while the context is
                // still open.
                foreach (var be in query4)
                {

                    BillEntryAccount entryLine = new BillEntryAccount();

                    TBillEntryAccount dbEntry;
                    dbEntry = be.dbEntry;

                    entryLine.EntryID = dbEntry.FEntryID;
                    entryLine.IDAB = dbEntry.FIDAB;
                    entryLine.IDBillEntryAccount = dbEntry.FIDBillEntryAccount;
                    entryLine.IDBill = dbEntry.FIDBill;
                    entryLine.BillType = dbEntry.FBillType;
                    entryLine.NoBill = dbEntry.FNoBill;
                    entryLine.NoNature = dbEntry.FNoNature;
                    entryLine.IDAcct = dbEntry.FIDAcct;
                    entryLine.Date = dbEntry.FDate;
                    entryLine.Desc = dbEntry.FDesc;
                    entryLine.Amount = dbEntry.FAmount;
                    entryLine.Discount = dbEntry.FDiscount;
                    entryLine.DisAmount = dbEntry.FDisAmount;
                    entryLine.Cur = dbEntry.FCur;
                    entryLine.Rate = dbEntry.FRate;
                    entryLine.CurAmount = dbEntry.FCurAmount;
                    entryLine.DC = dbEntry.FDC;
                    entryLine.EntryType = dbEntry.FEntryType;
                    entryLine.RefNo = dbEntry.FRefNo;
                    entryLine.SettleType = dbEntry.FSettleType;
                    entryLine.IDSettle = dbEntry.FIDSettle;
                    entryLine.VoucherNo = dbEntry.FVoucherNo;

                    // AcctName stays unset when no account matched. FirstOrDefault is called a
                    // second time to read the name.
                    if( be.dbAccount.FirstOrDefault()!=null)
                    {
                        entryLine.AcctName = be.dbAccount.FirstOrDefault().FName;
                    }

                    dbBill.AccountEntries.Add(entryLine);
                }

                // Inventory entries are filtered only by IDAB and bill id, with no entry-type
                // filter, unlike the account entries above.
                var ent2 = context.TBillEntryInv.Where(q => q.FIDAB == IDAB && q.FIDBill == id);
                var dbBillEntriesInv = from q in ent2
                                       orderby q.FEntryID
                                       select q;
                // The projection into BillEntryInv is part of the query, so each column is mapped
                // as the rows are read rather than in a separate loop.
                var invEntries = from q in dbBillEntriesInv
                           select new BillEntryInv
                           {
                               Desc = q.FDesc,
                               Location = q.FLocation,
                               Price = q.FPrice,
                               Qty = q.FQty,
                               Amount = q.FAmount,
                               EntryID = q.FEntryID,
                               AccountEntryID = q.FAccountEntryID,
                               IDInv = q.FIDInv,
                               ReturnEntryID = q.FReturnEntryID,
                               ReturnBillID = q.FReturnBillID,
                               RefNo = q.FRefNo,
                               SettleType = q.FSettleType,
                               Discount = q.FDiscount,
                               DisAmount = q.FDisAmount,
                               IDLocation = q.FIDLocation,
                               IDSupplier =q.FIDSupplier,
                               IsConsignment = q.FIsConsignment,
                               IDBillEntryInv = q.FIDBillEntryInv,
                               IDOrderEntryInv = q.FIDOrderEntryInv
                           };
                
                dbBill.InventoryEntries = invEntries.ToList();
                
            }
            // The caller gets the filled Bill, which includes both entry lists.
            return dbBill;
        }



    }
}
