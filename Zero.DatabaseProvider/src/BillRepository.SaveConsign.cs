/*
 * Saves a bill as one TConsign header row plus its account-entry and inventory-entry rows, all
 * inside a single TransactionScope. An existing header is found by book id and bill id; when
 * found, its old entry rows are deleted and every entry is inserted again from the incoming bill.
 * The header is saved before any entry because each entry row needs the header's FIDBill. SaveBill
 * returns that id. EditBill looks up a TBill row by bill id.
 */
using System;
using System.Linq;
using System.Data;
using System.Transactions;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        /// <summary>
        /// Returns the FIDBill of the saved header. A positive bill.IDBill with no matching row is
        /// inserted as a new header, so the returned id can differ from bill.IDBill.
        /// </summary>
        public long SaveBill(Bill bill, bool isConsign)
        {
            long result = 0;
            // Every SaveChanges below runs in this ambient transaction. If any step throws before
            // Complete, disposing the scope rolls back everything, including the deletions of old
            // entries.
            using (TransactionScope ts = new TransactionScope())
            {
                
                bool isEditBill = false;
                TConsign tBill = null;
                // An id of zero or less means a new bill, so no lookup is made.
                if (bill.IDBill > 0)
                {
                    // The match needs both the book id (IDAB) and the bill id; the same bill id
                    // under another book is not found.
                    tBill = entities.TConsign.FirstOrDefault(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill);
                }
                if (tBill == null)
                {
                    tBill = new TConsign();
                    tBill.FIDAB = bill.IDAB;
                }
                else
                {
                    isEditBill = true;
                    // On edit, old account entries are not compared with the new ones. Enumerating
                    // the query marks each row for deletion, and the SaveChanges after the
                    // inventory loop applies these deletions before the new rows are added.
                    IQueryable<TConsignEntryAccount> accountEntries = entities.TConsignEntryAccount.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill);
                    foreach (TConsignEntryAccount entry in accountEntries)
                    {
                        entities.DeleteObject(entry);
                    }
                    IQueryable<TConsignEntryInv> invEntries = entities.TConsignEntryInv.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill);
                    foreach (TConsignEntryInv entry in invEntries)
                    {
                        entities.DeleteObject(entry);
                    }
                    entities.SaveChanges();
                }
                if (tBill.FIsRecurring != 2)
                {
                    tBill.FIsRecurring = bill.IsRecurring;
                    tBill.FIDRecurringBy = bill.IDRecurringBy;
                    // Description and frequency default to empty strings, so a null in the bill is
                    // stored as "" and not as null.
                    tBill.FRecurringDesc = "";
                    tBill.FFrequency = "";
                    tBill.FStart = bill.Start;
                    tBill.FEnd = bill.End;
                    //这里有个问题，早期没有这个字段的设计，数据库里面是空类型，表单不支持空


                    if (bill.Frequency != null)
                    {
                        tBill.FFrequency = bill.Frequency;
                    }
                    // Dates before 1900-01-01, for example an unset DateTime.MinValue
                    // (0001-01-01), are raised to 1900-01-01. The same applies to FEnd.
                    if (tBill.FStart < new DateTime(1900, 1, 1))
                    {
                        tBill.FStart = new DateTime(1900, 1, 1);
                    }
                    if (tBill.FEnd < new DateTime(1900, 1, 1))
                    {
                        tBill.FEnd = new DateTime(1900, 1, 1);
                    }
                    if (bill.RecurringDesc != null)
                    {
                        tBill.FRecurringDesc = bill.RecurringDesc;
                    }
                }
                else
                {
                    //这张单是自动生成的
                    tBill.FIsRecurring = 2;
                    tBill.FIDRecurringBy = tBill.FIDRecurringBy;
                }
                // The header fields below are copied on both insert and edit, so an edit
                // overwrites every one of them with the bill's current values.
                tBill.FBillType = bill.BillType;
                tBill.FNoBill = bill.NoBill;
                tBill.FCur = bill.Cur;
                tBill.FRate = bill.Rate;
                tBill.FTaxRate = bill.TaxRate;
                tBill.FTaxAmount = bill.TaxAmount;
                tBill.FIDBE = bill.IDBE;
                tBill.FIDEmp = bill.IDEmp;
                tBill.FIDProj = bill.IDProj;
                tBill.FDesc = bill.Desc;
                tBill.FDate = bill.Date;
                tBill.FAmount = bill.Amount;
                tBill.FCurAmount = bill.CurAmount;
                tBill.FDesc = bill.Desc;
                tBill.FUserNo = bill.UserNo;
                tBill.FCreditTerm = bill.CreditTerm;
                tBill.FIsBalance = bill.IsBalance;
                tBill.FIDAcctBalance = bill.IDAcctBalance;
                tBill.FSettleAmount = bill.SettleAmount;

                tBill.FOrderNO = bill.OrderNO;
                tBill.FBEOrderNO = bill.BEOrderNO;
                tBill.FDeliveryNO = bill.DeliveryNO;
                tBill.FPackingListNO = bill.PackingListNO;

                // Only a new header is added. An edited header is already tracked from the lookup
                // query, so SaveChanges updates it in place.
                if (isEditBill == false) { entities.AddToTConsign(tBill); }
                entities.SaveChanges();
                // After SaveChanges the store-generated FIDBill is set on tBill. Every entry row
                // below copies it into its own FIDBill.
                result = tBill.FIDBill;
                TConsignEntryAccount tConsignEntry = null;
                foreach (BillEntryAccount accountEntry in bill.AccountEntries)
                {
                    tConsignEntry = new TConsignEntryAccount();

                    tConsignEntry.FNoNature = accountEntry.NoNature;
                    // For QTVoucher bills each entry keeps its own date and voucher number, with a
                    // null number stored as "". Other bill types give every entry the bill's date
                    // and number.
                    if (bill.BillType == BusinessType.QTVoucher)
                    {

                        tConsignEntry.FDate = accountEntry.Date;
                        tConsignEntry.FNoBill = accountEntry.VoucherNo == null ? "" : accountEntry.VoucherNo;
                    }
                    else
                    {

                        tConsignEntry.FDate = bill.Date;
                        tConsignEntry.FNoBill = bill.NoBill;
                    }
                    // Account entries take their book id from the entry itself. Inventory entries
                    // take it from the bill.
                    tConsignEntry.FIDAB = accountEntry.IDAB;
                    tConsignEntry.FIDBill = tBill.FIDBill;
                    tConsignEntry.FBillType = bill.BillType;

                    tConsignEntry.FIDAcct = accountEntry.IDAcct;
                    tConsignEntry.FEntryType = accountEntry.EntryType;
                    tConsignEntry.FDiscount = accountEntry.Discount;
                    tConsignEntry.FAmount = accountEntry.Amount;
                    tConsignEntry.FDisAmount = accountEntry.DisAmount;

                    tConsignEntry.FCur = accountEntry.Cur;
                    tConsignEntry.FRate = accountEntry.Rate;
                    tConsignEntry.FCurAmount = accountEntry.CurAmount;
                    tConsignEntry.FDC = accountEntry.DC;
                    tConsignEntry.FDesc = accountEntry.Desc;
                    tConsignEntry.FEntryID = accountEntry.DBEntryID;
                    tConsignEntry.FSettleType = accountEntry.SettleType;
                    tConsignEntry.FRefNo = accountEntry.RefNo;
                    tConsignEntry.FIsBalance = bill.IsBalance;

                    tConsignEntry.FVoucherNo = accountEntry.VoucherNo == null ? "" : accountEntry.VoucherNo;


                    //只传有库存记录的帐目分录
                    if (bill.InventoryEntries != null)
                    {
                        var invEntries = bill.InventoryEntries.Where(c => c.IDInv == accountEntry.IDEntryAcctInv);
                        if (invEntries.Count() != 0 || accountEntry.Amount != 0)
                        {
                            entities.AddToTConsignEntryAccount(tConsignEntry);
                            entities.SaveChanges();
                        }
                    }
                    else
                    {
                        if (accountEntry.Amount != 0)
                        {
                            entities.AddToTConsignEntryAccount(tConsignEntry);
                            entities.SaveChanges();
                        }
                    }
                }

                // Unlike account entries, every inventory entry is saved, with no filter on
                // amount.
                if (bill.InventoryEntries != null && bill.InventoryEntries.Count > 0)
                {
                    TConsignEntryInv consignEntryInv = null;
                    // Each row is added and saved one at a time, so each save is a separate
                    // database round trip within the same transaction.
                    foreach (BillEntryInv invEntry in bill.InventoryEntries)
                    {
                        consignEntryInv = new TConsignEntryInv();
                        consignEntryInv.FBillType = bill.BillType;
                        consignEntryInv.FIDAB = bill.IDAB;
                        consignEntryInv.FIDBill = tBill.FIDBill;
                        consignEntryInv.FNoBill = bill.NoBill;
                        // This later assignment decides the stored FBillType: the entry's own
                        // BillType replaces the bill's.
                        consignEntryInv.FBillType = invEntry.BillType;
                        consignEntryInv.FDate = bill.Date;
                        consignEntryInv.FIDInv = invEntry.IDInv;
                        consignEntryInv.FPrice = invEntry.Price;
                        consignEntryInv.FQty = invEntry.Qty;
                        consignEntryInv.FDiscount = invEntry.Discount;
                        consignEntryInv.FDisAmount = invEntry.DisAmount;
                        consignEntryInv.FTaxRate = invEntry.TaxRate;
                        consignEntryInv.FTax = invEntry.Tax;
                        // Currency and rate come from the bill header, not from the entry.
                        consignEntryInv.FCur = bill.Cur;
                        consignEntryInv.FRate = bill.Rate;
                        consignEntryInv.FAmount = invEntry.Amount;
                        consignEntryInv.FCurAmount = invEntry.CurAmount;
                        consignEntryInv.FInout = invEntry.Inout;
                        consignEntryInv.FLocation = invEntry.Location;
                        consignEntryInv.FRefNo = invEntry.RefNo;
                        consignEntryInv.FDesc = invEntry.Desc;
                        consignEntryInv.FEntryID = invEntry.EntryID;
                        consignEntryInv.FAccountEntryID = invEntry.DBAccountEntryID;
                        consignEntryInv.FSettleType = invEntry.SettleType;
                        consignEntryInv.FRefNo = invEntry.RefNo;
                        consignEntryInv.FIsBalance = bill.IsBalance;
                        consignEntryInv.FIDLocation = invEntry.IDLocation;
                        consignEntryInv.FIDSupplier = invEntry.IDSupplier;
                        consignEntryInv.FIsConsignment = invEntry.IsConsignment;
                        consignEntryInv.FIDOrderEntryInv = invEntry.IDOrderEntryInv;

                        // Purchases take their cost from the entry price: the cost is price times
                        // quantity, rounded to 2 decimals. For example, 1.333 × 3 = 3.999 gives
                        // 4.00. FIFO and LIFO costs are set to the same values.
                        if (bill.BillType == BusinessType.Purchase)
                        {
                            consignEntryInv.FUnitCost = invEntry.Price;
                            consignEntryInv.FCost = Math.Round(invEntry.Price * invEntry.Qty, 2);
                            consignEntryInv.FUnitCostFIFO = consignEntryInv.FUnitCost;
                            consignEntryInv.FCostFIFO = consignEntryInv.FCost;
                            consignEntryInv.FUnitCostLIFO = consignEntryInv.FUnitCost;
                            consignEntryInv.FCostLIFO = consignEntryInv.FCost;
                        }
                        else
                        {
                            // For every other bill type, all cost fields are written as zero here.
                            consignEntryInv.FUnitCost = 0;
                            consignEntryInv.FCost = 0;
                            consignEntryInv.FUnitCostFIFO = 0;
                            consignEntryInv.FCostFIFO = 0;
                            consignEntryInv.FUnitCostLIFO = 0;
                            consignEntryInv.FCostLIFO = 0;
                        }

                        entities.AddToTConsignEntryInv(consignEntryInv);
                        entities.SaveChanges();
                    }
                }

                // Reached only when every save succeeded. The work is committed when the scope is
                // disposed.
                ts.Complete();
            }
            return result;
        }


        public void EditBill(Bill bill)
        {
            TBill target = null;

            if (bill.IDBill > 0)
            {
                // ToList loads every TBill row into memory before the id filter runs, so the cost
                // grows with the size of the table.
                target = entities.TBill.ToList().Where(c => c.FIDBill == bill.IDBill).FirstOrDefault();
            }
        }
    }
}
