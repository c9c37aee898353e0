/*
 * Saves an order header together with its account lines and inventory lines, and expands a
 * recurring order into dated copies. SaveOrder works inside one TransactionScope. It loads the
 * header by IDAB and IDOrder or creates a new one, and on edit it deletes the existing child
 * lines. It then writes the header to obtain its key and inserts fresh account and inventory lines
 * under that key. SaveOrderRecurring saves the parent through SaveOrder, then deletes copies
 * generated earlier for that parent, and when IsRecurring is 1 it calls SaveOrder once per
 * occurrence, reusing the same Order object and marking each copy with IsRecurring 2 and
 * IDRecurringBy set to the parent's id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;
using System.Transactions;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// 单据服务
    /// </summary>
    public partial class BillRepository : IBillRepository
    {
        /// <summary>
        /// Returns the parent's id. The caller's Order is modified in place: after at least one
        /// copy it holds the last copy's Date and NoOrder, plus IsRecurring 2 and IDOrder -1.
        /// </summary>
        public long SaveOrderRecurring(Order order)
        {
            // The original date and number are captured before the loop overwrites them, because
            // every occurrence is derived from these two values.
            DateTime start = order.Date;
            string noOrder = order.NoOrder;
            // The parent is saved first, in its own transaction, because its id is needed to find
            // and link the copies.
            long idRecurring = this.SaveOrder(order);
            long idAb = order.IDAB;
            using (TransactionScope scope = new TransactionScope())
            {
                // Selects copies generated earlier for this parent, so regenerating replaces them
                // instead of adding duplicates; for a newly created parent nothing matches.
                IQueryable<TOrder> entries = from c in this.entities.TOrder
                                             where c.FIDAB == idAb && c.FIDRecurringBy == idRecurring && c.FIsRecurring == 2
                                             select c;
                foreach (TOrder hEntry in entries)
                {
                    // Child lines are deleted before their header, with SaveChanges called for
                    // each row.
                    foreach (TOrderEntryAccount entry in from c in this.entities.TOrderEntryAccount
                                                         where c.FIDAB == idAb && c.FIDOrder == hEntry.FIDOrder
                                                         select c)
                    {
                        this.entities.DeleteObject(entry);
                        this.entities.SaveChanges();
                    }
                    foreach (TOrderEntryInv hInv in from c in this.entities.TOrderEntryInv
                                                    where c.FIDAB == idAb && c.FIDOrder == hEntry.FIDOrder
                                                    select c)
                    {
                        this.entities.DeleteObject(hInv);
                        this.entities.SaveChanges();
                    }
                    this.entities.DeleteObject(hEntry);
                    this.entities.SaveChanges();
                }
                // Without Complete, all deletions in this scope roll back when it is disposed.
                scope.Complete();
            }
            // Copies are only created for IsRecurring 1; with any other value the old copies stay
            // deleted and none are made.
            if (order.IsRecurring == 1)
            {
                short i = 1;
                string frequency = order.Frequency;
                DateTime time = default(DateTime);
                // Any value other than "monthly", including null, steps by weeks.
                if (frequency == "monthly")
                {
                    // Each offset is measured from the original date, not from the previous
                    // occurrence: monthly from Jan 31 gives Feb 28 or 29, then Mar 31, then Apr
                    // 30, because AddMonths clamps to the month's last day.
                    time = start.AddMonths(i);
                }
                else
                {
                    time = start.AddDays((i * 7));
                }
                // End is inclusive; if the first step already falls after End, no copies are made.
                while(time <= order.End){
                    order.Date = time;
                    // The suffix is zero-padded below 10: base "SO100" gives "SO100@01" through
                    // "SO100@09", then "SO100@10".
                    if (i < 10)
                    {
                        order.NoOrder = noOrder + "@0" + i;
                    }
                    else
                    {
                        order.NoOrder = noOrder + "@" + i;
                    }
                    order.IDRecurringBy = idRecurring;
                    order.IsRecurring =2;
                    // -1 fails SaveOrder's id > 0 check, so each pass inserts a new header instead
                    // of overwriting the previous copy.
                    order.IDOrder = -1;
                    // Each copy commits in its own SaveOrder transaction, so a failure partway
                    // through keeps the copies already saved.
                    this.SaveOrder(order);
                    i = (short)(i + 1);
                    frequency = order.Frequency;
                    if (frequency == "monthly")
                    {
                        time = start.AddMonths(i);
                    }
                    else
                    {
                        time = start.AddDays((i * 7));
                    }
                }
            }
            return idRecurring;
        }
        public long SaveOrder(Order order)
        {
            long id = 0;
            using (TransactionScope scope = new TransactionScope())
            {
                bool isedit = false;
                TOrder entry = null;
                // An id of zero or below always leads to an insert.
                if (order.IDOrder > 0)
                {
                    entry = (from c in this.entities.TOrder
                             where c.FIDAB == order.IDAB && c.FIDOrder == order.IDOrder
                             select c).FirstOrDefault();
                }
                // An id that is not found under this IDAB also falls back to an insert, and the
                // row receives a new key.
                if (entry == null)
                {
                    entry = new TOrder();
                    entry.FIDAB = order.IDAB;
                }
                else
                {
                    isedit = true;
                    // On edit, all old account and inventory lines are removed and saved in one
                    // SaveChanges, so the lines from the input fully replace them.
                    IQueryable<TOrderEntryAccount> originAccounts = from c in this.entities.TOrderEntryAccount
                                                                    where c.FIDAB == order.IDAB && c.FIDOrder == order.IDOrder
                                                                    select c;
                    foreach (TOrderEntryAccount Temp in originAccounts)
                    {
                        this.entities.DeleteObject(Temp);
                    }
                    IQueryable<TOrderEntryInv> originInv = from c in this.entities.TOrderEntryInv
                                                           where c.FIDAB == order.IDAB && c.FIDOrder == order.IDOrder
                                                           select c;
                    foreach (TOrderEntryInv temp2 in originInv)
                    {
                        this.entities.DeleteObject(temp2);
                    }
                    this.entities.SaveChanges();
                }
                List<TOrderEntryAccount> accountList = new List<TOrderEntryAccount>();
                // Recurring settings are taken from the input only when the stored row is not a
                // generated copy; a copy keeps IsRecurring 2 and its parent link, so editing a
                // copy does not detach it.
                if (entry.FIsRecurring != 2)
                {
                    entry.FIsRecurring = order.IsRecurring;
                    entry.FIDRecurringBy = order.IDRecurringBy;
                    entry.FRecurringDesc = "";
                    entry.FFrequency = "";
                    entry.FStart = order.Start;
                    entry.FEnd = order.End;
                    if (order.Frequency != null)
                    {
                        entry.FFrequency = order.Frequency;
                    }
                    // Start and End dates earlier than this fixed floor, including
                    // default(DateTime), are raised to the floor.
                    if (entry.FStart < new DateTime(0x76c, 1, 1))
                    {
                        entry.FStart = new DateTime(0x76c, 1, 1);
                    }
                    if (entry.FEnd < new DateTime(0x76c, 1, 1))
                    {
                        entry.FEnd = new DateTime(0x76c, 1, 1);
                    }
                    if (order.RecurringDesc != null)
                    {
                        entry.FRecurringDesc = order.RecurringDesc;
                    }
                }
                else
                {
                    entry.FIsRecurring = 2;
                    entry.FIDRecurringBy = entry.FIDRecurringBy;
                }
                entry.FOrderType = order.OrderType;
                entry.FNoOrder = order.NoOrder;
                entry.FCur = order.Cur;
                entry.FRate = order.Rate;
                entry.FTaxRate = order.TaxRate;
                entry.FTaxAmount = order.TaxAmount;
                entry.FIDBE = order.IDBE;
                entry.FIDEmp = order.IDEmp;
                entry.FIDProj = order.IDProj;
                entry.FDesc = order.Desc;
                entry.FDate = order.Date;
                entry.FAmount = order.Amount;
                entry.FCurAmount = order.CurAmount;
                entry.FDesc = order.Desc;
                entry.FUserNo = order.UserNo;
                entry.FCreditTerm = order.CreditTerm;
                entry.FBEOrderNO = order.BEOrderNO;
                if (!isedit)
                {
                    this.entities.AddToTOrder(entry);
                }
                // The header is saved before any lines so that FIDOrder holds its key, which every
                // child row below copies.
                this.entities.SaveChanges();
                id = entry.FIDOrder;
                TOrderEntryAccount TAccount = null;
                foreach (OrderEntryAccount accountEntry in order.AccountEntries)
                {
                    TAccount = new TOrderEntryAccount();
                    TAccount.FNoNature = accountEntry.NoNature;
                    TAccount.FDate = order.Date;
                    TAccount.FIDAB = accountEntry.IDAB;
                    TAccount.FIDOrder = entry.FIDOrder;
                    TAccount.FOrderType = order.OrderType;
                    TAccount.FNoOrder = order.NoOrder;
                    TAccount.FIDAcct = accountEntry.IDAcct;
                    TAccount.FEntryType = accountEntry.EntryType;
                    TAccount.FAmount = accountEntry.Amount;
                    TAccount.FCur = accountEntry.Cur;
                    TAccount.FRate = accountEntry.Rate;
                    TAccount.FCurAmount = accountEntry.CurAmount;
                    TAccount.FDC = accountEntry.DC;
                    TAccount.FDesc = accountEntry.Desc;
                    // DBEntryID is stored on the row, while EntryID is used only to match
                    // inventory lines through ExtBaseSrcEntryID.
                    TAccount.FEntryID = accountEntry.DBEntryID;
                    TAccount.FDiscount = accountEntry.Discount;
                    TAccount.FDisAmount = accountEntry.DisAmount;
                    var tempAccountE = from c in order.InventoryEntries
                                       where c.ExtBaseSrcEntryID == accountEntry.EntryID
                                       select c;
                    // An account line is skipped only when its amount is zero and no inventory
                    // entry references its EntryID.
                    if (tempAccountE.Count() != 0 || (accountEntry.Amount != 0))
                    {
                        this.entities.AddToTOrderEntryAccount(TAccount);
                        this.entities.SaveChanges();
                    }
                }
                // A null or empty inventory list writes no inventory rows.
                if (order.InventoryEntries != null && order.InventoryEntries.Count > 0)
                {
                    TOrderEntryInv TInv = null;
                    foreach (OrderEntryInv Inventry in order.InventoryEntries)
                    {
                        TInv = new TOrderEntryInv();
                        TInv.FOrderType = order.OrderType;
                        TInv.FIDAB = order.IDAB;
                        TInv.FIDOrder = entry.FIDOrder;
                        TInv.FNoOrder = order.NoOrder;
                        TInv.FOrderType = Inventry.OrderType;
                        TInv.FDate = order.Date;
                        TInv.FIDInv = Inventry.IDInv;
                        TInv.FPrice = Inventry.Price;
                        TInv.FQty = Inventry.Qty;
                        TInv.FDiscount = Inventry.Discount;
                        TInv.FDisAmount = Inventry.DisAmount;
                        TInv.FTaxRate = Inventry.TaxRate;
                        TInv.FTax = Inventry.Tax;
                        TInv.FRate = order.Rate;
                        TInv.FAmount = Inventry.Amount;
                        TInv.FCurAmount = Inventry.CurAmount;
                        TInv.FInout = Inventry.Inout;
                        TInv.FLocation = Inventry.Location;
                        TInv.FDesc = Inventry.Desc;
                        TInv.FEntryID = Inventry.EntryID;
                        TInv.FAccountEntryID = Inventry.DBAccountEntryID;
                        TInv.FDiscount = Inventry.Discount;
                        TInv.FIDLocation = Inventry.IDLocation;
                        this.entities.AddToTOrderEntryInv(TInv);
                        this.entities.SaveChanges();
                    }
                }
                // An exception anywhere above skips Complete, so the header and all its lines roll
                // back together.
                scope.Complete();
            }
            return id;
        }
    }
}
