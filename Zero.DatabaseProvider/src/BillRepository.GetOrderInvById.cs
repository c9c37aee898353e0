/*
 * Loads one order, scoped to an account set (IDAB), into the Order model together with its account
 * and inventory entry lines. The header row is left-joined on composite keys to the business
 * entity, project and employee tables to fill their display names. Account entries of three entry
 * types are then read in entry order with their account names. Inventory entries are projected
 * with item number, name and image. A non-positive id yields a blank Order, and an id with no
 * header in that account set yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;
using Zero.Core;
using Zero.Core.Infrastructure;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository :IBillRepository
    {
        /// <summary>
        /// 根据订单ID账套ID查询订单信息
        /// </summary>
        public Order GetOrderInvById(long IDAB, long id)
        {
            Order bill = null;
            // Ids of zero or below return before any database access; the returned Order is
            // freshly constructed and this method sets none of its fields or entry lists.
            if (id <= 0)
            {
                bill = new Order();
                return bill;
            }
            // The context is disposed at the end of this block, so every query below must be
            // materialized (foreach, First, ToList) before the method returns.
            using (var dbctx = new Entities())
            {
                TOrder dborder = null;
                var q = dbctx.TOrderEntryAccount;
                var qb = dbctx.TOrder;
                var acct = dbctx.TAccount;
                // Both the order id and the account set id must match, so an order id belonging to
                // another account set is treated as not found and null is returned.
                dborder = qb.FirstOrDefault(c => c.FIDOrder == id && c.FIDAB == IDAB);
                if (dborder == null)
                {
                    bill = null;
                    return null;
                }
                // Each of the three group joins below, followed by FirstOrDefault, acts as a left
                // outer join. The order row is kept even when its FIDBE, FIDProj or FIDEmp has no
                // match, and the joined value is then null. Every key pairs FIDAB with the foreign
                // id, so lookups stay inside the same account set.
                var qo = dbctx.TOrder.Where(c => c.FIDAB == IDAB && c.FIDOrder == id);
                var ff = from dbbill in qo
                         join dbBE in dbctx.TBusinessEntity on new { dbbill.FIDAB, dbbill.FIDBE } equals new { dbBE.FIDAB, dbBE.FIDBE } into dbbillGroup
                         select new { dbBill = dbbill, dbBE = dbbillGroup.FirstOrDefault() };
                var pp = from dbbill in ff
                         join dbProj in dbctx.TProject on new { dbbill.dbBill.FIDAB, dbbill.dbBill.FIDProj } equals new { dbProj.FIDAB, dbProj.FIDProj } into dbbillGroup
                         select new { dbBill = dbbill.dbBill, dbBE = dbbill.dbBE, dbProj = dbbillGroup.FirstOrDefault() };
                var ppp = from dbbill in pp
                          join dbEmp in dbctx.TEmployee on new { dbbill.dbBill.FIDAB, dbbill.dbBill.FIDEmp } equals new { dbEmp.FIDAB, dbEmp.FIDEmp } into dbbillGroup
                          select new { dbBill = dbbill.dbBill, dbBE = dbbill.dbBE, dbProj = dbbill.dbProj, dbEmp = dbbillGroup.FirstOrDefault() };
                // Because the joins are outer, this sequence contains the order found by the
                // existence check, so this branch runs whenever that check passed.
                if (ppp.Count() != 0)
                {
                    bill = new Order();
                    // The entry lists start empty so the account loop can append to them;
                    // InventoryEntries is replaced by the query result at the end.
                    bill.AccountEntries = new List<OrderEntryAccount>();
                    bill.InventoryEntries = new List<OrderEntryInv>();
                    dborder = ppp.First().dbBill;
                    bill.IDOrder = dborder.FIDOrder;
                    bill.IDAB = dborder.FIDAB;
                    bill.NoOrder = dborder.FNoOrder;
                    bill.Cur = dborder.FCur;
                    bill.Rate = dborder.FRate;
                    bill.Date = dborder.FDate;
                    bill.Desc = dborder.FDesc;
                    bill.TaxRate = dborder.FTaxRate;
                    bill.Amount = dborder.FAmount;
                    bill.TaxAmount = dborder.FTaxAmount;
                    bill.CreditTerm = dborder.FCreditTerm;
                    bill.IDBE = dborder.FIDBE;
                    bill.OrderType = dborder.FOrderType;
                    bill.BEOrderNO = dborder.FBEOrderNO;
                    // Each name is set only when the related row exists; otherwise it keeps the
                    // Order default.
                    if (ppp.First().dbProj!=null)
                    {
                        bill.ProjName = ppp.First().dbProj.FName;
                    }
                    if (ppp.First().dbBE != null)
                    {
                        bill.BEName = ppp.First().dbBE.FName; 
                    }
                    if (ppp.First().dbEmp != null)
                    {
                        bill.EmpName = ppp.First().dbEmp.FName; 
                    }
                }

                // Only Common, Settle and ReturnCommon entries are loaded, and other entry types
                // stored for this order are skipped. Sorting by FEntryID keeps the lines in entry
                // sequence.
                var ff1 = from q1 in q
                          where q1.FIDAB == IDAB && q1.FIDOrder == id
                                && (q1.FEntryType == EntryType.Common || q1.FEntryType == EntryType.Settle || q1.FEntryType == EntryType.ReturnCommon)
                          orderby q1.FEntryID
                          select q1;
                // The group join keeps every entry even when its account is missing; dbAccount is
                // the possibly empty group of matching accounts.
                var ff2 = from dbAcctEntry in ff1
                          join dbAcct in acct on new { dbAcctEntry.FIDAB, dbAcctEntry.FIDAcct } equals new { dbAcct.FIDAB, dbAcct.FIDAcct } into dbAcctEntryGroup
                          select new { dbEntry = dbAcctEntry, dbAccount = dbAcctEntryGroup };
                foreach (var p in ff2)
                {
                    OrderEntryAccount aa = new OrderEntryAccount();
                    TOrderEntryAccount dbAcctEntry = p.dbEntry;
                    aa.EntryID = dbAcctEntry.FEntryID;
                    aa.IDAB = dbAcctEntry.FIDAB;
                    aa.IDOrderEntryAccount = dbAcctEntry.FIDOrderEntryAccount;
                    aa.IDOrder = dbAcctEntry.FIDOrder;
                    aa.OrderType = dbAcctEntry.FOrderType;
                    aa.NoOrder = dbAcctEntry.FNoOrder;
                    aa.NoNature = dbAcctEntry.FNoNature;
                    aa.IDAcct = dbAcctEntry.FIDAcct;
                    aa.Date = dbAcctEntry.FDate;
                    aa.Desc = dbAcctEntry.FDesc;
                    aa.Amount = dbAcctEntry.FAmount;
                    aa.Cur = dbAcctEntry.FCur;
                    aa.Rate = dbAcctEntry.FRate;
                    aa.CurAmount = dbAcctEntry.FCurAmount;
                    aa.DC = dbAcctEntry.FDC;
                    aa.EntryType = dbAcctEntry.FEntryType;
                    // AcctName is left unset when the entry's FIDAcct matches no account in this
                    // account set.
                    if (p.dbAccount.FirstOrDefault()!=null)
                    {
                        aa.AcctName = p.dbAccount.FirstOrDefault().FName;
                    }
                    bill.AccountEntries.Add(aa);
                }

                // All inventory entry rows of the order are loaded, with no entry-type filter,
                // ordered by FEntryID.
                var fff1 = from q1 in dbctx.TOrderEntryInv
                           where q1.FIDAB == IDAB && q1.FIDOrder == id
                           orderby q1.FEntryID
                           select q1;
                var fff2 = from dbBillEntry in fff1
                           join dbInv in dbctx.TInventory on new { dbBillEntry.FIDAB, dbBillEntry.FIDInv } equals new { dbInv.FIDAB, dbInv.FIDInv } into dbInvGroup
                           select new { dbEntry = dbBillEntry, dbInv = dbInvGroup };
                // The projection is part of the query, so the item number, name and image are read
                // from the first inventory row matching the entry's FIDAB and FIDInv.
                var qqqq = (from q2 in fff2
                            select new OrderEntryInv
                            {
                                Desc = q2.dbEntry.FDesc,
                                Location=q2.dbEntry.FLocation,
                                Price=q2.dbEntry.FPrice,
                                Qty=q2.dbEntry.FQty,
                                Amount=q2.dbEntry.FAmount,
                                EntryID=q2.dbEntry.FEntryID,
                                AccountEntryID=q2.dbEntry.FAccountEntryID,
                                IDInv=q2.dbEntry.FIDInv,
                                OrderType=q2.dbEntry.FOrderType,
                                NoOrder=q2.dbEntry.FNoOrder,
                                InvNO=q2.dbInv.FirstOrDefault().FNO,
                                InvName=q2.dbInv.FirstOrDefault().FName,
                                InvImage=q2.dbInv.FirstOrDefault().FImage,
                                IDOrderEntryInv=q2.dbEntry.FIDOrderEntryInv,
                                Discount=q2.dbEntry.FDiscount,
                                DisAmount=q2.dbEntry.FDisAmount
                            });
                // ToList runs the query while the context is still open, replacing the empty list
                // created earlier.
                bill.InventoryEntries = qqqq.ToList();
                return bill;
            }
        }
    }
}
