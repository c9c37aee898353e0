/*
 * Loads one order, scoped by IDAB, into a Zero.Core.Model.Order using a single Entities context
 * that is disposed when the method returns. The order row is first checked for existence, then
 * left-joined to its business entity, project and employee to fill the header and display names.
 * After that, three child collections are read from the same context: account entries filtered by
 * entry type, lines ordered by FSeq, and inventory entries ordered by FEntryID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.EntityClient;
using Zero.Core.Repositories;
using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository:IBillRepository
    {
        /// <summary>
        /// Returns a blank Order for a non-positive id, null when no TOrder row matches both id and
        /// IDAB, and otherwise the populated order with its child collections.
        /// </summary>
        public Zero.Core.Model.Order GetOrderById(long IDAB, long id)
        {
            Zero.Core.Model.Order bill = null;
            // A non-positive id returns before any database work, giving an empty Order rather
            // than null; for example, id 0 yields a new Order with default fields.
            if (id <= 0) return bill = new Zero.Core.Model.Order();
            using (Entities ctx = new Entities())
            {
                TOrder dbbill = null;

                // Both FIDOrder and FIDAB must match, so an id that exists only under another IDAB
                // is treated as not found and returns null.
                dbbill = ctx.TOrder.FirstOrDefault(c => c.FIDOrder == id && c.FIDAB == IDAB);
                if (dbbill == null)
                {
                    bill = null;
                    return null;
                }

                // A group join followed by FirstOrDefault acts as a left outer join: the order row
                // is kept even when no business entity matches on both FIDAB and FIDBE, and dbBE
                // is then null. The anonymous key types need the same property names (k1, k2) on
                // both sides for the join to compile.
                var tbill = from dbbilln in ctx.TOrder.Where(c => c.FIDAB == IDAB && c.FIDOrder == id)
                            join dbBE in ctx.TBusinessEntity on new { k1 = dbbilln.FIDAB, k2 = dbbilln.FIDBE } equals new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE } into tt1
                            select new { dbBill = dbbilln , dbBE = tt1.FirstOrDefault() };
                // Same left-join pattern for the project, keyed on FIDAB and FIDProj, carrying the
                // earlier dbBE forward.
                var tbill1 = from dbbilln in tbill
                             join dbProj in ctx.TProject on new { k1 = dbbilln.dbBill.FIDAB, k2 = dbbilln.dbBill.FIDProj } equals new { k1 = dbProj.FIDAB, k2 = dbProj.FIDProj } into tt1
                             select new { dbBill = dbbilln.dbBill, dbBE = dbbilln.dbBE, dbProj = tt1.FirstOrDefault() };

                // Same left-join pattern for the employee on FIDAB and FIDEmp. These queries are
                // deferred, so Count and each First below issue their own database queries.
                var tbill2 = from dbbilln in  tbill1
                             join dbEmp in ctx.TEmployee on new { k1 = dbbilln.dbBill.FIDAB, k2 = dbbilln.dbBill.FIDEmp } equals new { k1 = dbEmp.FIDAB, k2 = dbEmp.FIDEmp } into tt1
                             select new { dbBill = dbbilln.dbBill, dbBE = dbbilln.dbBE, dbProj = dbbilln.dbProj, dbEmp = tt1.FirstOrDefault() };
                if (tbill2.Count() != 0)
                {
                    bill = new Core.Model.Order();
                    bill.AccountEntries = new List<OrderEntryAccount>();
                    bill.InventoryEntries = new List<OrderEntryInv>();
                    // dbbill is replaced with the order row from the joined query, and the header
                    // fields are copied from that row.
                    dbbill = tbill2.First().dbBill;
                    bill.IDOrder = dbbill.FIDOrder;
                    bill.IDAB = dbbill.FIDAB;
                    bill.NoOrder = dbbill.FNoOrder;
                    bill.Cur = dbbill.FCur;
                    bill.Rate = dbbill.FRate;
                    bill.Date = dbbill.FDate;
                    bill.Desc = dbbill.FDesc;
                    bill.TaxRate = dbbill.FTaxRate;
                    bill.CreditTerm = dbbill.FCreditTerm;

                   
                    // IDBE is copied whether or not the business entity was found, while BEName
                    // and BENO are only set when it was.
                    bill.IDBE = dbbill.FIDBE;

                    bill.IsRecurring = dbbill.FIsRecurring;
                    bill.IDRecurringBy = dbbill.FIDRecurringBy;
                    bill.Frequency = dbbill.FFrequency;
                    bill.Start = dbbill.FStart;
                    bill.End = dbbill.FEnd;
                    bill.RecurringDesc = dbbill.FRecurringDesc;
                    bill.BEOrderNO = dbbill.FBEOrderNO;

                    // IDProj, like IDEmp below, is only copied when the joined record exists;
                    // otherwise it keeps the Order default.
                    if (tbill2.First().dbProj != null)
                    {
                        bill.ProjName = tbill2.First().dbProj.FName;
                        bill.ProjNO = tbill2.First().dbProj.FNO;
                        bill.IDProj = dbbill.FIDProj;
                    }

                    if (tbill2.First().dbBE != null)
                    {
                        bill.BEName = tbill2.First().dbBE.FName;
                        bill.BENO = tbill2.First().dbBE.FNO;
                    }

                    if (tbill2.First().dbEmp!=null)
                    {
                        bill.EmpName = tbill2.First().dbEmp.FName;
                        bill.EmpNO = tbill2.First().dbEmp.FNO;
                        bill.IDEmp = dbbill.FIDEmp;
                    }
                }
                 

                // Only the Common, Settle and ReturnCommon entry types are loaded, so other
                // account entries stored for this order are not returned.
                var qBAEAll = ctx.TOrderEntryAccount.Where(q => q.FIDAB == IDAB && q.FIDOrder == id && (q.FEntryType == (Int32)EntryType.Common
                    || q.FEntryType == (Int32)EntryType.Settle || q.FEntryType == (Int32)EntryType.ReturnCommon));

                // Entries are sorted by FEntryID before the account join, which fixes the order in
                // which they are added to AccountEntries.
                var qBAEAll1 = from q in qBAEAll
                               orderby q.FEntryID
                               join dbAcct in ctx.TAccount on new { k1 = q.FIDAB, k2 = q.FIDAcct } equals new { k1 = dbAcct.FIDAB, k2 = dbAcct.FIDAcct } into AcctGroup

                               select new { dbEntry = q, dbAccount = AcctGroup };


                // Each matching row becomes a new OrderEntryAccount whose fields are copied one to
                // one from the stored entry.
                foreach (var qbae in qBAEAll1)
                {
                    Zero.Core.Model.OrderEntryAccount qEntry = new Zero.Core.Model.OrderEntryAccount();
                    var dbAcctEntry = qbae.dbEntry;
                    
                    qEntry.EntryID = dbAcctEntry.FEntryID;
                    qEntry.IDAB = dbAcctEntry.FIDAB;
                    qEntry.IDOrderEntryAccount = dbAcctEntry.FIDOrderEntryAccount;
                    qEntry.IDOrder = dbAcctEntry.FIDOrder;
                    qEntry.OrderType = dbAcctEntry.FOrderType;
                    qEntry.NoOrder = dbAcctEntry.FNoOrder;
                    qEntry.NoNature = dbAcctEntry.FNoNature;
                    qEntry.IDAcct = dbAcctEntry.FIDAcct;
                    qEntry.Date = dbAcctEntry.FDate;
                    qEntry.Desc = dbAcctEntry.FDesc;
                    qEntry.Amount = dbAcctEntry.FAmount;
                    qEntry.Cur = dbAcctEntry.FCur;
                    qEntry.Rate = dbAcctEntry.FRate;
                    qEntry.CurAmount = dbAcctEntry.FCurAmount;
                    qEntry.DC = dbAcctEntry.FDC;
                    qEntry.Discount = dbAcctEntry.FDiscount;
                    qEntry.DisAmount = dbAcctEntry.FDisAmount;
                    qEntry.EntryType = dbAcctEntry.FEntryType;

                    bill.AccountEntries.Add(qEntry);
                }
                // ToList runs the line query once and returns the rows sorted by FSeq before they
                // are mapped.
                var querybl = (from q in ctx.TOrderLineA
                              where q.FIDAB == IDAB && q.FIDOrder == id
                              orderby q.FSeq
                              select q).ToList();
                
                    foreach (var q in querybl)
                    {
                        // Each line is copied field by field and appended to bill.LineA in FSeq
                        // order.
                        Zero.Core.Model.OrderLineA qbl = new Zero.Core.Model.OrderLineA();
                        qbl.IDAB = q.FIDAB;
                        qbl.IDOrder = q.FIDOrder;
                        qbl.IDLine = q.FIDLine;
                        qbl.ItemID = q.FItemID;
                        qbl.Qty = q.FQty;
                        qbl.UPrice = q.FUPrice;
                        qbl.Amount = q.FAmount;
                        qbl.Disc = q.FDisc;
                        qbl.Desc = q.FDesc;
                        qbl.Seq = q.FSeq;
                        bill.LineA.Add(qbl);
                    }

                // The OrderEntryInv objects are built inside the query, so only the listed columns
                // are read, in FEntryID order.
                var qBIn = from q in ctx.TOrderEntryInv
                           where q.FIDAB == IDAB && q.FIDOrder == id
                           orderby q.FEntryID
                           select new Zero.Core.Model.OrderEntryInv
                           {
                               Desc = q.FDesc,
                               Location = q.FLocation,
                               Price = q.FPrice,
                               DisAmount = q.FDisAmount,
                               Qty = q.FQty,
                               Amount = q.FAmount,
                               EntryID = q.FEntryID,
                               AccountEntryID = q.FAccountEntryID,
                               IDInv = q.FIDInv,
                               OrderType = q.FOrderType,
                               NoOrder = q.FNoOrder,
                               Discount = q.FDiscount,
                               IDOrderEntryInv = q.FIDOrderEntryInv,
                               IDLocation = q.FIDLocation
                           };
                // This replaces the empty inventory list created with the header.
                bill.InventoryEntries = qBIn.ToList();
                // The return happens inside the using block; every query has already been
                // materialized here, so disposing the context afterwards leaves the returned order
                // complete.
                return bill;
            }
        }
        
    }
}
