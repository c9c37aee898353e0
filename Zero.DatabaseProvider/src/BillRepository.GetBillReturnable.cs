/*
 * Lists the bills of one business type, for one account book and entity, that still have a
 * currency amount left to settle. The settlement type picks the bill type. Each bill is joined to
 * its grouped entry-account rows, and the rows in the key's currency are summed, leaving out
 * payment-entry and receipt-entry rows. A bill is kept when its remainder is nonzero, or when the
 * bill given by key.IDBill has settled part of it. Kept bills are mapped to the Bill model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using Zero.Core.Repositories;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using System.Data.Entity.Core.EntityClient;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        /// <summary>
        /// Returns an empty sequence when no bill qualifies, and null when SettleType is not
        /// Receipt, Payment or PaymentExp.
        /// </summary>
        public IQueryable<Bill> GetBillReturnable(QueryKeyBillSettlement key)
        {
            IQueryable<TBill> results = null;
            IQueryable<Bill> list = new List<Bill>().AsQueryable();

            
            string type = BusinessType.Invoice;
            string nonature = "";
            // Receipt settles invoices, Payment settles purchases and PaymentExp settles expenses.
            if (key.SettleType == BusinessType.Receipt)
            {
                type = BusinessType.Invoice;
                nonature = AccountNature.AccountsReceivable;
            }
            else if (key.SettleType == BusinessType.Payment)
            {
                type = BusinessType.Purchase;
                nonature = AccountNature.AccountsPayable;
            }
            else if (key.SettleType == BusinessType.PaymentExp)
            {
                type = BusinessType.Expenses;
                nonature = AccountNature.AccruedExpenses;
            }
            else
            {
                return null;
            }

            // Filters by account book, entity and the chosen bill type, listing bills with
            // FIsBalance set first and then by date.
            var query = (from invoice in entities.TBill
            where invoice.FIDAB == key.IDAB && invoice.FIDBE == key.IDBE && invoice.FBillType == type
            orderby invoice.FIsBalance descending, invoice.FDate
            select invoice);


            // The group join keeps bills that have no entry rows; for those, payEntries is empty,
            // so later sums come to 0. Entries match on the same FIDAB and on FIDSettle equal to
            // the bill's FIDBill.
            var query2 = (from dbInv in query
                          join dbEntry in entities.TBillEntryAccount on
                              new { k1 = dbInv.FIDAB, k2 = dbInv.FIDBill } equals
                              new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDSettle }
                          into dbAccountGroup
                          select new
                          {
                              FIDAB = dbInv.FIDAB,
                              FIDBill = dbInv.FIDBill,
                              FNoBill = dbInv.FNoBill,
                              FCur = dbInv.FCur,
                              FRate = dbInv.FRate,
                              FDate = dbInv.FDate,
                              FDesc = dbInv.FDesc,
                              FIsBalance = dbInv.FIsBalance,
                              FAmount = dbInv.FAmount,
                              FCurAmount = dbInv.FCurAmount,
                              FTaxAmount = dbInv.FTaxAmount,
                              FSettleAmount = dbInv.FSettleAmount,
                              FPayAmount = dbInv.FPayAmount,
                              FBillType = dbInv.FBillType,
                              payEntries = dbAccountGroup
                          });


            // Count() sends its own query before the rows are read, and the mapping is skipped
            // when it is zero.
            if (query2.Count() > 0)
            {
                List<TBill> dbList = new List<TBill>();

                var query3 = (from dbInv in query2
                              orderby dbInv.FIsBalance descending, dbInv.FDate
                              select dbInv);

                // Each bill's entries are summed here, one bill at a time, in the re-applied
                // FIsBalance-then-date order.
                foreach (var dbInv in query3)
                {
                    decimal payAmount = 0, payAmount2 = 0;

                    // With a bill ID given, entries from that bill go into payAmount2 and entries
                    // from every other bill go into payAmount, so the remainder test counts only
                    // the others.
                    if (key.IDBill > 0)
                    {
                        payAmount = dbInv.payEntries.Where(c => c.FCur == key.Cur && c.FIDBill != key.IDBill
                              && (c.FType != DocType.PayEntry && c.FType != DocType.RecEntry)).Sum(c => c.FCurAmount);


                        payAmount2 = dbInv.payEntries.Where(c => c.FCur == key.Cur
                              && (c.FIDBill == key.IDBill) && (c.FType != DocType.PayEntry && c.FType != DocType.RecEntry)).Sum(c => c.FCurAmount);
                    }
                    else
                    {
                        payAmount = dbInv.payEntries.Where(c => c.FCur == key.Cur
                          && (c.FType != DocType.PayEntry && c.FType != DocType.RecEntry)).Sum(c => c.FCurAmount);

                    }

                    // The test means remainder nonzero or payAmount2 nonzero. For example, amount
                    // 100, tax 17, settled 20 and other entries 97 give a remainder of 0, so the
                    // bill is dropped unless payAmount2 is nonzero; with payAmount2 at 30 it is
                    // kept with FPayAmount 127.
                    if((dbInv.FCurAmount + dbInv.FTaxAmount - dbInv.FSettleAmount - payAmount != 0) 
                        || ((dbInv.FCurAmount + dbInv.FTaxAmount - dbInv.FSettleAmount - payAmount == 0) && (payAmount2 != 0)))
                    {
                        // FIDAB and FIsBalance are not copied, so they keep their default values
                        // in these rows.
                        dbList.Add(new TBill()
                        {

                            FNoBill = dbInv.FNoBill,
                            FDate = dbInv.FDate,
                            FCur = dbInv.FCur,
                            FRate = dbInv.FRate,
                            FDesc = dbInv.FDesc,
                            FIDBill = dbInv.FIDBill,
                            FCurAmount = dbInv.FCurAmount,
                            FTaxAmount = dbInv.FTaxAmount,
                            FSettleAmount = dbInv.FSettleAmount,
                            FPayAmount = (payAmount + payAmount2),
                            FBillType = dbInv.FBillType,
                            FAmount = dbInv.FAmount
                        });
                    }
                }

                results = dbList.AsQueryable();

                // The mapping runs over the in-memory list, not the database.
                list = (from c in results
                        select new Bill
                        {
                            NoBill = c.FNoBill,
                            Date = c.FDate,
                            Cur = c.FCur,
                            Rate = c.FRate,
                            Desc = c.FDesc,
                            IDBill = c.FIDBill,
                            CurAmount = c.FCurAmount,
                            TaxAmount = c.FTaxAmount,
                            SettleAmount = c.FSettleAmount,
                            PayAmount = c.FPayAmount,
                            BillType = c.FBillType,
                            Amount = c.FAmount
                        });
            }

            // Still the empty sequence from the start if no bill was found.
            return list;

        }
    }

}
