/*
 * Persists bills and expands recurring bills into dated copies through an Entity Framework context
 * held in the shared `entities` field. SaveBill writes one bill header with its account and
 * inventory entry rows, replacing the entry rows of an existing bill. It can also rewrite the
 * entries of consign rows linked to that bill. The two SaveBillRecurring overloads save the master
 * bill first and delete the copies previously generated from it. They then generate one new copy
 * per period up to the bill's end date. The master's saved ID is stored in each copy's
 * recurring-by link, which is how the next run finds those copies to delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;
using System.Data.Entity.Core.Objects;
using Zero.Core.Infrastructure;
using System.Transactions;

/// <summary>
/// Zero.DatabaseProvider namespace
/// </summary>
namespace Zero.DatabaseProvider
{
    /// <summary>
    /// Bill Repository
    /// </summary>
    public partial class BillRepository : IBillRepository
    {
        /// <summary>
        /// Save Bill
        /// </summary>
        /// <param name="bill">Bill value object</param>
        /// <returns>IDRecurring</returns>
        public long SaveBillRecurring(Bill bill)
        {
            // The master is saved first because its ID is needed below, both to find old copies
            // and as the IDRecurringBy link for new ones. Start and NoBill are captured now
            // because the loop below overwrites bill.Date and bill.NoBill.
            long IDRecurring = this.SaveBill(bill);
            long IDAB = bill.IDAB;
            DateTime Start = bill.Date;
            string NoBill = bill.NoBill;
            // The deletions in this scope are committed when it completes, before any new copy is
            // written. Each copy is then saved by its own SaveBill call in a separate transaction.
            using (TransactionScope scope = new TransactionScope())
            {
                // Old copies are the rows of this IDAB marked FIsRecurring == 2 whose
                // FIDRecurringBy points at the master. The master is not matched here when its own
                // recurring flag is not 2.
                var hs = from c in entities.TBill
                         where c.FIDAB == IDAB && c.FIDRecurringBy == IDRecurring && c.FIsRecurring == 2
                         select c;
                foreach (var hEntry in hs)
                {
                    // Each copy's account and inventory entry rows are deleted before its header
                    // row, so no entry row is left pointing at a removed bill.
                    var entries = from c in entities.TBillEntryAccount
                                  where c.FIDAB == IDAB && c.FIDBill == hEntry.FIDBill
                                  select c;
                    foreach(var entry in entries)
                    {
                        entities.DeleteObject(entry);
                        entities.SaveChanges();
                    }
                    var entries1 = from c in entities.TBillEntryInv
                                   where c.FIDAB == IDAB && c.FIDBill == hEntry.FIDBill
                                   select c;
                    foreach (var be in entries1)
                    {
                        entities.DeleteObject(be);
                        entities.SaveChanges();
                    }
                    entities.DeleteObject(hEntry);
                    entities.SaveChanges();

                }
                // Copies are regenerated only when the master is flagged as recurring (1). If the
                // flag is not 1, the step above still removes any previously generated copies.
                scope.Complete();
            }
            if(bill.IsRecurring == 1)
            {
                // The counter i numbers the copies, starting at 1. Each date is computed from the
                // original Start rather than from the previous date. Example: a monthly bill
                // starting on Jan 31 gives Feb 28 (or 29), then Mar 31, because the shortened
                // February date never feeds into the next step.
                short i = 1;
                DateTime dt;
                if(bill.Frequency == "monthly")
                {
                    dt = Start.AddMonths(i);
                }
                else
                {
                    // Any Frequency other than exactly "monthly", including null, is treated as
                    // weekly, with i * 7 days added to Start.
                    dt = Start.AddDays(i * 7);
                }
                // bill.End is inclusive and is not changed in the loop. If the first computed date
                // is already after End, no copies are made.
                while (dt <= bill.End)
                {
                    bill.Date = dt;
                    // The copy number is padded to two digits. Example: NoBill "B100" gives
                    // "B100@01" through "B100@09", then "B100@10".
                    if (i < 10)
                    {
                        bill.NoBill = NoBill + "@0" + i;
                    }
                    else
                    {
                        bill.NoBill = NoBill + "@" + i;
                    }
                    // These assignments mutate the caller's Bill, so after return it holds the
                    // last copy's date, number and flags rather than the master's.
                    bill.IDRecurringBy = IDRecurring;
                    bill.IsRecurring = 2;
                    // With IDBill set to -1, SaveBill finds no existing row and inserts a new
                    // header. The IsRecurring value of 2 is stored because the new row's flag is
                    // not yet 2, and it marks the row as a copy for the next cleanup.
                    bill.IDBill = -1;
                    this.SaveBill(bill);
                    i++;
                    if (bill.Frequency == "monthly")
                    {
                        dt = Start.AddMonths(i);
                    }
                    else
                    {
                        dt = Start.AddDays(i * 7);
                    }

                }
            }
            // The master's ID is returned, not the ID of any copy.
            return IDRecurring;
        }

        /// <summary>
        /// Save Bill
        /// </summary>
        /// <param name="bill">Bill value object</param>
        /// <returns>IDRecurring</returns>
        public long SaveBillRecurring(Bill bill, bool isConsign)
        {
            // Follows the same steps as the single-argument overload, but calls the two-argument
            // SaveBill with true and cleans up TConsign, TConsignEntryAccount and TConsignEntryInv
            // rows instead of the TBill tables.
            long IDRecurring = this.SaveBill(bill, true);
            long IDAB = bill.IDAB;
            DateTime Start = bill.Date;
            string NoBill = bill.NoBill;
            using (TransactionScope scope = new TransactionScope())
            {
                var hs = from c in entities.TConsign
                         where c.FIDAB == IDAB && c.FIDRecurringBy == IDRecurring && c.FIsRecurring == 2
                         select c;
                foreach (var hEntry in hs)
                {
                    var entries = from c in entities.TConsignEntryAccount
                                  where c.FIDAB == IDAB && c.FIDBill == hEntry.FIDBill
                                  select c;
                    foreach(var entry in entries)
                    {
                        entities.DeleteObject(entry);
                        entities.SaveChanges();
                    }
                    var entries1 = from c in entities.TConsignEntryInv
                                   where c.FIDAB == IDAB && c.FIDBill == hEntry.FIDBill
                                   select c;
                    foreach (var be in entries1)
                    {
                        entities.DeleteObject(be);
                        entities.SaveChanges();
                    }
                    entities.DeleteObject(hEntry);
                    entities.SaveChanges();

                }
                scope.Complete();
            }
            // Uses the same date stepping, "@NN" numbering and caller-mutation as the
            // single-argument overload. Each copy is saved through SaveBill(bill, true).
            if(bill.IsRecurring == 1)
            {
                short i = 1;
                DateTime dt;
                if(bill.Frequency == "monthly")
                {
                    dt = Start.AddMonths(i);
                }
                else
                {
                    dt = Start.AddDays(i * 7);
                }
                while (dt <= bill.End)
                {
                    bill.Date = dt;
                    if (i < 10)
                    {
                        bill.NoBill = NoBill + "@0" + i;
                    }
                    else
                    {
                        bill.NoBill = NoBill + "@" + i;
                    }
                    bill.IDRecurringBy = IDRecurring;
                    bill.IsRecurring = 2;
                    bill.IDBill = -1;
                    this.SaveBill(bill, true);
                    i++;
                    if (bill.Frequency == "monthly")
                    {
                        dt = Start.AddMonths(i);
                    }
                    else
                    {
                        dt = Start.AddDays(i * 7);
                    }

                }
            }
            return IDRecurring;
        }

        /// <summary>
        /// Save Bill
        /// </summary>
        /// <param name="bill">Bill value object</param>
        /// <returns>IDBill</returns>
        public long SaveBill(Bill bill)
        {
            // Stays 0 unless the transaction reaches the point where the header is saved.
            long IDBill = 0;
            using (TransactionScope scope = new TransactionScope())
            {
                bool isExist = false;
                TBill tbill = null;
                // IDBill values of zero or less mean a new bill. First throws when no row matches,
                // so a positive IDBill must exist under the same IDAB.
                if (bill.IDBill > 0)
                {
                    tbill = (from c in entities.TBill
                             where c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill
                             select c).First();
                }
                // These are consign rows whose FIsConToPur refers to this bill. The > 0 test keeps
                // a new bill (IDBill of -1 or 0) from matching consigns that have no such link.
                var consigns = from c in entities.TConsign
                               where c.FIDAB == bill.IDAB && c.FIsConToPur == bill.IDBill && c.FIsConToPur > 0
                               select c;
                long[] ids = new long[] {};
                if (consigns != null && consigns.Count() > 0)
                {
                    ids = (from c in consigns
                           select c.FIDBill).ToArray<long>();
                }
                // This list only serves as a test of whether any linked consign already has
                // inventory rows. A linked consign with no inventory rows skips the rewrite below.
                List<TConsignEntryInv> lstentries = new List<TConsignEntryInv>();
                foreach (long i in ids)
                {
                    var entries = (from c in entities.TConsignEntryInv
                                   where c.FIDBill == i
                                   select c).ToList();
                    lstentries.AddRange(entries);
                }
                if (lstentries != null && lstentries.Count() > 0)
                {
                    // ConToPurAcctsDelete and ConToPurInvsDelete are called with the bill's ID
                    // before the consign entries are written again from the bill's current
                    // entries.
                    SQLSaveData data = new SQLSaveData();
                    data.ConToPurAcctsDelete(bill.IDBill);
                    data.ConToPurInvsDelete(bill.IDBill);
                    // Only the first linked consign gets the new entries, even when several
                    // consigns refer to this bill.
                    TConsign consign = (from c in consigns
                                        where c.FIsConToPur == bill.IDBill
                                        select c).FirstOrDefault();

                    foreach (BillEntryAccount ae in bill.AccountEntries)
                    {
                        TConsignEntryAccount entry = new TConsignEntryAccount();
                        entry.FIDAB = consign.FIDAB;
                        entry.FIDBill = consign.FIDBill;
                        entry.FBillType = "pay";
                        entry.FNoBill = consign.FNoBill;
                        // Entries without a nature are stored as "PurchasesReturn" with entry type
                        // 3. Otherwise the entry's own nature and type are kept.
                        if (string.IsNullOrEmpty(ae.NoNature))
                        {
                            entry.FNoNature = "PurchasesReturn";
                            entry.FEntryType = 3;
                        }
                        else
                        {
                            entry.FNoNature = ae.NoNature;
                            entry.FEntryType = ae.EntryType;
                        }
                        entry.FIDAcct = ae.IDAcct;
                        // Any date earlier than 1900-01-01, such as an unset DateTime, is replaced
                        // by the current time.
                        if (ae.Date < new DateTime(1900, 1, 1))
                        {
                            entry.FDate = DateTime.Now;
                        }
                        else
                        {
                            entry.FDate = ae.Date;
                        }
                        entry.FDesc = ae.Desc;
                        entry.FAmount = ae.Amount;
                        // Null text fields are stored as empty strings here and in the fields
                        // below.
                        entry.FCur = (ae.Cur == null) ? "" : ae.Cur;
                        entry.FRate = ae.Rate;
                        entry.FCurAmount = ae.CurAmount;
                        entry.FDC = ae.DC;
                        entry.FRefNo = (ae.RefNo == null) ? "" : ae.RefNo;
                        entry.FEntryID = ae.EntryID;
                        entry.FSettleType = "pur";
                        entry.FIsBalance = ae.IsBalance;
                        entry.FIDSettle = ae.IDSettle;
                        entry.FDiscount = ae.Discount;
                        entry.FDisAmount = ae.DisAmount;
                        entry.FVoucherNo = ae.VoucherNo == null ? "" : ae.VoucherNo;
                        entities.AddToTConsignEntryAccount(entry);
                        entities.SaveChanges();
                    }
                    foreach (BillEntryInv ie in bill.InventoryEntries)
                    {
                        // Inventory entries copied to the consign take the consign's IDAB, bill
                        // ID, number, currency and rate. The bill type is fixed as "pay" and the
                        // settle type as "pur".
                        TConsignEntryInv entry = new TConsignEntryInv();
                        entry.FIDAB = consign.FIDAB;
                        entry.FBillType = "pay";
                        entry.FIDBill = consign.FIDBill;
                        entry.FNoBill = consign.FNoBill;
                        entry.FAccountEntryID = ie.AccountEntryID;
                        entry.FIDInv = ie.IDInv;
                        entry.FDate = ie.Date;
                        entry.FDesc = ie.Desc == null ? "" : ie.Desc;
                        entry.FPrice = ie.Price;
                        entry.FQty = ie.Qty;
                        entry.FAmount = ie.Amount;
                        entry.FTaxRate = ie.TaxRate;
                        entry.FTax = ie.Tax;
                        entry.FDiscount = ie.Discount;
                        entry.FDisAmount = ie.DisAmount;
                        entry.FRefNo = (ie.RefNo == null) ? "" : ie.RefNo;
                        // Every copied inventory line gets an Inout value of -1, whatever the
                        // source entry holds.
                        entry.FInout = -1;
                        entry.FLocation = (ie.Location == null) ? "" : ie.Location;
                        entry.FUnitCost = ie.UnitCost;
                        entry.FCost = ie.Cost;
                        entry.FEntryID = ie.EntryID;
                        entry.FSettleType = "pur";
                        entry.FReturnTax = ie.ReturnTax;
                        entry.FReturnQty = ie.ReturnQty;
                        entry.FReturnAmount = ie.ReturnAmount;
                        entry.FReturnCurAmount = ie.ReturnCurAmount;
                        entry.FRate = consign.FRate;
                        entry.FReturnEntryID = 0;
                        entry.FReturnBillID = 0;
                        entry.FIsBalance = ie.IsBalance;
                        entry.FCur = consign.FCur;
                        // FIFO and LIFO costs start equal to the entry's unit cost and cost.
                        // Supplier and return links are set to 0.
                        entry.FUnitCostFIFO = ie.UnitCost;
                        entry.FCostFIFO = ie.Cost;
                        entry.FUnitCostLIFO = ie.UnitCost;
                        entry.FCostLIFO = ie.Cost;
                        entry.FIDSupplier = 0;
                        entry.FIDLocation = ie.IDLocation;
                        entry.FIsConsignment = ie.IsConsignment;
                        entry.FIDOrderEntryInv = ie.IDOrderEntryInv;
                        entry.FCurAmount = ie.CurAmount;
                        entities.AddToTConsignEntryInv(entry); ;
                        entities.SaveChanges();
                    }
                }
                // A new header only gets its IDAB here. Its FIDBill is never set in this code, so
                // the ID is read back after SaveChanges further down.
                if (tbill == null)
                {
                    tbill = new TBill();
                    tbill.FIDAB = bill.IDAB;
                }
                else
                {
                    // An existing bill keeps its header row, but all its account and inventory
                    // entry rows are deleted and rebuilt from the bill object. Entries removed
                    // from the bill therefore disappear from storage.
                    isExist = true;
                    var ts = from c in entities.TBillEntryAccount
                             where c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill
                             select c;
                    foreach (var t in ts)
                    {
                        entities.DeleteObject(t);
                    }
                    var ti = from c in entities.TBillEntryInv
                             where c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill
                             select c;
                    foreach (var t in ti)
                    {
                        entities.DeleteObject(t);
                    }

                    entities.SaveChanges();
                }
                List<TBillEntryAccount> entries1 = new List<TBillEntryAccount>();
                // A stored row already flagged 2 is a generated copy. Its recurrence flag, link
                // and settings are kept as stored, so editing a copy does not turn it into a
                // master or change its schedule.
                if (tbill.FIsRecurring != 2)//is not edit the recurring item
                {
                    tbill.FIsRecurring = bill.IsRecurring;
                    tbill.FIDRecurringBy = bill.IDRecurringBy;
                    tbill.FRecurringDesc = "";
                    tbill.FFrequency = "";
                    tbill.FStart = bill.Start;
                    tbill.FEnd = bill.End;
                    if (bill.Frequency != null)
                    {
                        tbill.FFrequency = bill.Frequency;
                    }
                    // Start and end dates earlier than 1900-01-01 are raised to 1900-01-01 before
                    // storing.
                    if (tbill.FStart < new DateTime(1900, 1, 1)) tbill.FStart = new DateTime(1900, 1, 1);
                    if (tbill.FEnd < new DateTime(1900, 1, 1)) tbill.FEnd = new DateTime(1900, 1, 1);
                    if (bill.RecurringDesc != null)
                    {
                        tbill.FRecurringDesc = bill.RecurringDesc;
                    }
                }
                else
                {
                    tbill.FIsRecurring = 2;
                    tbill.FIDRecurringBy = tbill.FIDRecurringBy;
                }
                tbill.FBillType = bill.BillType;
                tbill.FNoBill = bill.NoBill;
                tbill.FCur = bill.Cur;
                tbill.FRate = bill.Rate;
                tbill.FTaxRate = bill.TaxRate;
                tbill.FTaxAmount = bill.TaxAmount;
                tbill.FIDBE = bill.IDBE;
                tbill.FIDEmp = bill.IDEmp;
                tbill.FIDProj = bill.IDProj;
                tbill.FDesc = bill.Desc;
                tbill.FDate = bill.Date;
                tbill.FAmount = bill.Amount;
                tbill.FCurAmount = bill.CurAmount;
                tbill.FDesc = bill.Desc;
                tbill.FUserNo = bill.UserNo;
                tbill.FCreditTerm = bill.CreditTerm;
                tbill.FIsBalance = bill.IsBalance;
                tbill.FIDAcctBalance = bill.IDAcctBalance;
                tbill.FSettleAmount = bill.SettleAmount;
                tbill.FOrderNO = bill.OrderNO;
                tbill.FBEOrderNO = bill.BEOrderNO;
                tbill.FDeliveryNO = bill.DeliveryNO;
                tbill.FPackingListNO = bill.PackingListNO;
                // Only a new header is added to the context. An existing one is already tracked,
                // so its changed fields are written by SaveChanges.
                if (!isExist)
                {
                    entities.AddToTBill(tbill);
                }
                entities.SaveChanges();
                // The bill ID is taken after SaveChanges, so a newly inserted header's ID is
                // available for the entry rows below.
                IDBill = tbill.FIDBill;
                TBillEntryAccount billEntry = null;
                foreach (BillEntryAccount accountEntry in bill.AccountEntries)
                {
                    billEntry = new TBillEntryAccount();
                    billEntry.FNoNature = accountEntry.NoNature;
                    // QTVoucher bills store each account line under that line's own date and
                    // voucher number. All other types use the bill's date and number.
                    if (bill.BillType == BusinessType.QTVoucher)
                    {
                        billEntry.FDate = accountEntry.Date;
                        billEntry.FNoBill = accountEntry.VoucherNo == null ? "" : accountEntry.VoucherNo;
                    }
                    else
                    {
                        billEntry.FDate = bill.Date;
                        billEntry.FNoBill = bill.NoBill;
                    }
                    billEntry.FIDAB = accountEntry.IDAB;
                    billEntry.FIDBill = tbill.FIDBill;
                    billEntry.FBillType = bill.BillType;
                    billEntry.FIDAcct = accountEntry.IDAcct;
                    billEntry.FEntryType = accountEntry.EntryType;
                    billEntry.FDiscount = accountEntry.Discount;
                    billEntry.FAmount = accountEntry.Amount;
                    billEntry.FDisAmount = accountEntry.DisAmount;
                    billEntry.FCur = accountEntry.Cur;
                    billEntry.FRate = accountEntry.Rate;
                    billEntry.FCurAmount = accountEntry.CurAmount;
                    billEntry.FDC = accountEntry.DC;
                    billEntry.FDesc = accountEntry.Desc;
                    // The stored entry ID comes from DBEntryID, while the in-memory link to
                    // inventory lines below uses EntryID.
                    billEntry.FEntryID = accountEntry.DBEntryID;
                    billEntry.FSettleType = accountEntry.SettleType;
                    billEntry.FRefNo = accountEntry.RefNo;
                    billEntry.FIsBalance = bill.IsBalance;
                    billEntry.FVoucherNo = accountEntry.VoucherNo == null ? "" : accountEntry.VoucherNo;
                    // An account line is stored if it has a non-zero amount or at least one
                    // inventory line whose AccountEntryID equals its EntryID. Example: a
                    // zero-amount line with no linked inventory lines is dropped.
                    if (bill.InventoryEntries != null)
                    {
                        var inventoryEntries = bill.InventoryEntries.Where(c => c.AccountEntryID == accountEntry.EntryID);
                        if (inventoryEntries.Count() != 0 || accountEntry.Amount != 0)
                        {
                            entities.AddToTBillEntryAccount(billEntry);
                            entities.SaveChanges();
                        }
                    }
                    else
                    {
                        // Without inventory entries, only account lines with a non-zero amount are
                        // stored.
                        if (accountEntry.Amount != 0)
                        {
                            entities.AddToTBillEntryAccount(billEntry);
                            entities.SaveChanges();
                        }
                    }
                }
                if (bill.InventoryEntries != null && bill.InventoryEntries.Count > 0)
                {
                    TBillEntryInv entry1 = null;
                    foreach (BillEntryInv inventoryEntry in bill.InventoryEntries)
                    {
                        entry1 = new TBillEntryInv();
                        entry1.FBillType = bill.BillType;
                        entry1.FIDAB = bill.IDAB;
                        entry1.FIDBill = tbill.FIDBill;
                        entry1.FNoBill = bill.NoBill;
                        // This overwrites the bill-level type set a few lines above, so the stored
                        // type is the inventory entry's own BillType.
                        entry1.FBillType = inventoryEntry.BillType;
                        entry1.FDate = bill.Date;
                        entry1.FIDInv = inventoryEntry.IDInv;
                        entry1.FPrice = inventoryEntry.Price;
                        entry1.FQty = inventoryEntry.Qty;
                        entry1.FDiscount = inventoryEntry.Discount;
                        entry1.FDisAmount = inventoryEntry.DisAmount;
                        entry1.FTaxRate = inventoryEntry.TaxRate;
                        entry1.FTax = inventoryEntry.Tax;
                        entry1.FCur = bill.Cur;
                        entry1.FRate = bill.Rate;
                        entry1.FAmount = inventoryEntry.Amount;
                        entry1.FCurAmount = inventoryEntry.CurAmount;
                        entry1.FInout = inventoryEntry.Inout;
                        entry1.FLocation = inventoryEntry.Location;
                        entry1.FRefNo = inventoryEntry.RefNo == null ? "" : inventoryEntry.RefNo;
                        entry1.FDesc = inventoryEntry.Desc;
                        entry1.FEntryID = inventoryEntry.EntryID;
                        // The stored link to the account line uses DBAccountEntryID, matching the
                        // DBEntryID stored as FEntryID on the account rows.
                        entry1.FAccountEntryID = inventoryEntry.DBAccountEntryID;
                        entry1.FSettleType = inventoryEntry.SettleType == null ? "" : inventoryEntry.SettleType;
                        entry1.FIsBalance = bill.IsBalance;
                        entry1.FIDLocation = inventoryEntry.IDLocation;
                        entry1.FIDSupplier = inventoryEntry.IDSupplier;
                        entry1.FIsConsignment = inventoryEntry.IsConsignment;
                        entry1.FIDOrderEntryInv = inventoryEntry.IDOrderEntryInv;

                        // Only purchases carry a cost. The unit cost is the price, and the cost is
                        // price times quantity rounded to 2 places. Example: price 3.333 with
                        // quantity 3 gives 9.999, stored as 10.00. FIFO and LIFO start with the
                        // same values.
                        if (bill.BillType == BusinessType.Purchase)
                        {
                            entry1.FUnitCost = inventoryEntry.Price;
                            entry1.FCost = Math.Round(inventoryEntry.Price * inventoryEntry.Qty, 2);
                            entry1.FUnitCostFIFO = entry1.FUnitCost;
                            entry1.FCostFIFO = entry1.FCost;
                            entry1.FUnitCostLIFO = entry1.FUnitCost;
                            entry1.FCostLIFO = entry1.FCost;
                        }
                        else
                        {
                            // All other bill types store zero costs.
                            entry1.FUnitCost = 0;
                            entry1.FCost = 0;
                            entry1.FUnitCostFIFO = 0;
                            entry1.FCostFIFO = 0;
                            entry1.FUnitCostLIFO = 0;
                            entry1.FCostLIFO = 0;
                        }
                        entities.AddToTBillEntryInv(entry1);
                        entities.SaveChanges();
                    }
                }
                // Completing the scope commits the consign rewrite, the header and all entry rows
                // together. An exception before this point leaves the scope uncompleted, so
                // disposing it rolls back the enlisted work.
                scope.Complete();
            }
            return IDBill;
        }
    }
}
