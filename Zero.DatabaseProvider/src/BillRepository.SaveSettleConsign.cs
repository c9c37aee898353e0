/*
 * Saves a settlement or return bill as a TConsign header with its account lines and optional
 * inventory return lines, all inside one TransactionScope. When the bill already exists, its
 * earlier effects are undone first: paid amounts on referenced bills are reduced and returned
 * quantities on original inventory lines are put back. Then the method writes the header, the
 * bill's own account lines and the generated return lines. Paid amounts on referenced bills and on
 * the header are raised by each settlement or return. Throughout, SaveChanges is called at several
 * points. Nothing is committed until Complete is reached, so any exception rolls back every step,
 * including the deletions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Zero.Core;
using Zero.Core.Infrastructure;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        /// <summary>
        /// Returns the database id of the saved header, which is also written back into
        /// bill.IDBill. The isConsign argument is not read in this body.
        /// </summary>
        public long SaveSettle(Zero.Core.Model.Bill bill, bool isConsign)
        {
            long rtn;
            // Every SaveChanges below joins this ambient transaction. If an exception leaves the
            // block before Complete, disposing the scope discards all of them together.
            using (TransactionScope ts = new TransactionScope())
            {
                bool exist = false;
                TConsign consign = null;
                // The defaults describe a purchase-side bill. Receipt flips debit and credit and
                // switches to the sales-side natures, while PaymentExp changes only the payable
                // nature. amountNature is also the key used later to find which account lines
                // settle another bill.
                short credit = Zero.Core.Infrastructure.EntryDC.Credit;
                short debit = Zero.Core.Infrastructure.EntryDC.Debit;
                string taxAccountNature = Zero.Core.Infrastructure.AccountNature.TaxReceivable;
                string amountNature = Zero.Core.Infrastructure.AccountNature.AccountsPayable;
                string entryAmountNature = Zero.Core.Infrastructure.AccountNature.PurchasesReturn;

                if (bill.BillType == Zero.Core.Infrastructure.BusinessType.Receipt)
                {
                    credit = Zero.Core.Infrastructure.EntryDC.Debit;
                    debit = Zero.Core.Infrastructure.EntryDC.Credit;
                    taxAccountNature = Zero.Core.Infrastructure.AccountNature.TaxPayable;
                    amountNature = Zero.Core.Infrastructure.AccountNature.AccountsReceivable;
                    entryAmountNature = Zero.Core.Infrastructure.AccountNature.SalesReturn;
                }
                else if (bill.BillType == Zero.Core.Infrastructure.BusinessType.PaymentExp)
                {
                    amountNature = Zero.Core.Infrastructure.AccountNature.AccruedExpenses;
                }
                // First throws when no row matches instead of returning null, so an existing
                // IDBill must already have a header row.
                if (bill.IDBill > 0)
                {
                    consign = entities.TConsign.First(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill);
                }
                // consign can only be null here when IDBill is zero or negative, which marks a new
                // bill.
                if (consign == null)
                {
                    consign = new TConsign();
                    consign.FIDAB = bill.IDAB;
                }
                else
                {
                    exist = true;

                    // Undoes a previous save. Lines carrying amountNature were settlement or
                    // return lines, so each one subtracts its FCurAmount from the FPayAmount of
                    // the bill it pointed to, found by FSettleType and FRefNo. That reverses the
                    // matching increments made further down.
                    var accountEntries = entities.TConsignEntryAccount.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill);
                    foreach (TConsignEntryAccount accountEntry in accountEntries)
                    {
                        if (accountEntry.FNoNature == amountNature)
                        {
                            TConsign consignTemp = entities.TConsign.Where(c => c.FIDAB == bill.IDAB && c.FBillType == accountEntry.FSettleType && c.FNoBill == accountEntry.FRefNo).FirstOrDefault();
                            consignTemp.FPayAmount -= accountEntry.FCurAmount;
                        }
                        entities.DeleteObject(accountEntry);
                    }
                    // Each earlier return line gives back its quantity and amounts to the original
                    // inventory line it referenced through FReturnEntryID. This keeps that line's
                    // return totals equal to the sum of its live returns.
                    var invEntries = entities.TConsignEntryInv.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill);
                    foreach (var invEntry in invEntries)
                    {
                        var invEntryExist = entities.TConsignEntryInv.Where(c => c.FIDAB == bill.IDAB && c.FIDBillEntryInv == invEntry.FReturnEntryID).FirstOrDefault();
                        invEntryExist.FReturnQty -= invEntry.FQty;
                        invEntryExist.FReturnAmount-=invEntry.FAmount;
                        invEntryExist.FReturnCurAmount-=invEntry.FCurAmount;
                        entities.DeleteObject(invEntry);
                    }
                    // Deletions and reversals are flushed before the header is rewritten, so the
                    // re-inserted lines below do not sit beside the old ones.
                    entities.SaveChanges();
                }

                consign.FBillType = bill.BillType;
                consign.FNoBill = bill.NoBill;
                consign.FCur = bill.Cur;
                consign.FRate = bill.Rate;
                consign.FTaxRate = bill.TaxRate;
                consign.FTaxAmount = bill.TaxAmount;
                consign.FIDBE = bill.IDBE;
                consign.FIDEmp = bill.IDEmp;
                consign.FIDProj = bill.IDProj;
                consign.FDesc = bill.Desc;
                consign.FDate = bill.Date;
                consign.FAmount = bill.Amount;
                consign.FCurAmount = bill.CurAmount;
                consign.FDesc = bill.Desc;
                consign.FUserNo = bill.UserNo;
                consign.FCreditTerm = bill.CreditTerm;
                // Recurring, order and delivery fields are always reset to empty strings, zero or
                // the 1900-01-01 placeholder. No value from the bill is kept for them.
                consign.FIsRecurring = 0;
                consign.FIDRecurringBy = 0;
                consign.FRecurringDesc = "";
                consign.FStart = new DateTime(1900, 1, 1);
                consign.FEnd = new DateTime(1900, 1, 1);
                consign.FFrequency = "";
                consign.FOrderNO = "";
                consign.FBEOrderNO = "";
                consign.FDeliveryNO = "";
                consign.FPackingListNO = "";
               
                if (!exist)
                {
                    entities.AddToTConsign(consign);
                }
                // Flushing here gives a new header its database-generated FIDBill. Every line
                // created afterwards needs that id.
                entities.SaveChanges();

                bill.IDBill = consign.FIDBill;

                TConsignEntryAccount consignEntryAccount = null;
                // Generated return lines are numbered after the bill's own lines. For example,
                // with 2 bill lines the first generated entry gets FEntryID 2, then 3, 4 and so
                // on.
                int dbEntryID = bill.AccountEntries.Count;
                // FCurAmount is rebuilt from scratch. Only settlement lines and return groups add
                // to it; Settle-type lines do not.
                consign.FCurAmount = 0;
                foreach (var accountEntry in bill.AccountEntries)
                {
                    // Settle-type lines are stored with an empty nature. Because of that, a later
                    // re-save deletes them without touching any other bill's FPayAmount.
                    if (accountEntry.EntryType == EntryType.Settle)
                    {
                        //预付次级科目沉淀的账
                        consignEntryAccount = new TConsignEntryAccount();
                        consignEntryAccount.FNoNature = "";
                        consignEntryAccount.FDate = bill.Date;
                        consignEntryAccount.FIDAB = bill.IDAB;
                        consignEntryAccount.FIDBill = consign.FIDBill;
                        consignEntryAccount.FBillType = bill.BillType;
                        consignEntryAccount.FNoBill = bill.NoBill;
                        consignEntryAccount.FIDAcct = accountEntry.IDAcct;
                        consignEntryAccount.FEntryType = accountEntry.EntryType;
                        consignEntryAccount.FAmount = accountEntry.Amount;
                        consignEntryAccount.FCur = bill.Cur;
                        consignEntryAccount.FRate = bill.Rate;
                        // Converts with the bill's rate and rounds to 2 places. For example,
                        // Amount 100 at Rate 1.5 gives FCurAmount 150.00.
                        consignEntryAccount.FCurAmount = Math.Round(accountEntry.Amount * consignEntryAccount.FRate, 2);
                        consignEntryAccount.FDC = accountEntry.DC;
                        consignEntryAccount.FDesc = accountEntry.Desc;
                        consignEntryAccount.FEntryID = accountEntry.DBEntryID;
                        consignEntryAccount.FSettleType = "";
                        entities.AddToTConsignEntryAccount(consignEntryAccount);
                        entities.SaveChanges();
                    }
                    else
                    {
                        //结算
                        TConsignEntryAccount accountEntryOld = entities.TConsignEntryAccount.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == accountEntry.IDBill && c.FNoNature == amountNature).FirstOrDefault();
                        // Settling against the other bill's payable or receivable line requires
                        // that line to be dated no later than this bill. Otherwise the message
                        // depends on whether this is a receipt.
                        if (accountEntryOld.FDate > bill.Date)
                        {
                            if (bill.BillType == BusinessType.Receipt)
                            {
                                throw new Exception(DBResources.MsgCORDateEarlierCODate);
                            }
                            else
                            {
                                throw new Exception(DBResources.MsgCIRDateEarlierCIDate);
                            }
                        }

                        TConsign consignExist = entities.TConsign.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == accountEntry.IDBill).FirstOrDefault();
                        consignEntryAccount = new TConsignEntryAccount();
                        // The copied nature equals amountNature, as the lookup above guarantees.
                        // That lets the reversal step recognise this line and subtract the same
                        // amount on a later re-save.
                        consignEntryAccount.FNoNature = (accountEntryOld.FNoNature);
                        consignEntryAccount.FDate = bill.Date;
                        consignEntryAccount.FIDAB = bill.IDAB;
                        consignEntryAccount.FIDBill = consign.FIDBill;
                        consignEntryAccount.FBillType = bill.BillType;
                        consignEntryAccount.FNoBill = bill.NoBill;
                        consignEntryAccount.FIDAcct = bill.IDAcctARAP;
                        consignEntryAccount.FEntryType = accountEntry.EntryType;
                        consignEntryAccount.FAmount = accountEntry.Amount;
                        consignEntryAccount.FCur = bill.Cur;
                        consignEntryAccount.FRate = bill.Rate;
                        consignEntryAccount.FCurAmount = accountEntry.CurAmount;
                        consignEntryAccount.FDC = accountEntry.DC;
                        consignEntryAccount.FDesc = ("");
                        consignEntryAccount.FEntryID = accountEntry.DBEntryID;
                        // FSettleType and FRefNo hold the settled bill's type and number, which
                        // are the keys the reversal step uses to find that bill again.
                        consignEntryAccount.FSettleType = accountEntryOld.FBillType;
                        consignEntryAccount.FRefNo = accountEntryOld.FNoBill;
                        consignEntryAccount.FIDSettle = (accountEntry.IDBill);
                        // Raises the settled bill's paid amount and this header's total by the
                        // same currency amount.
                        consignExist.FPayAmount += accountEntry.CurAmount;
                        consign.FCurAmount += accountEntry.CurAmount;
                        entities.AddToTConsignEntryAccount(consignEntryAccount);
                    }
                }

                //保存仓库明细
                if (bill.InventoryEntries != null)
                {
                    // For each returned item, the original inventory line is located by
                    // IDBillEntryInv. It must not be dated after this bill, and it supplies price,
                    // tax rate, location and links for the new return line.
                    if (bill.InventoryEntries.Count > 0)
                    {
                        TConsignEntryInv consignEntryInv = null;
                        Dictionary<long, TConsignEntryAccount> entryAccountSettleHashTable = new Dictionary<long, TConsignEntryAccount>();
                        Dictionary<long, TConsignEntryAccount> entryAccountTaxHashTable = new Dictionary<long, TConsignEntryAccount>();
                        List<TConsignEntryInv> entryInvList = new List<TConsignEntryInv>();

                        foreach (var invReturnEntry in bill.InventoryEntries)
                        {
                            TConsignEntryInv consignEntryInvReturnTemp = entities.TConsignEntryInv.Where(c => c.FIDAB == bill.IDAB && c.FIDBillEntryInv == invReturnEntry.IDBillEntryInv).FirstOrDefault();
                            if (consignEntryInvReturnTemp.FDate > bill.Date)
                            {
                                if (bill.BillType == BusinessType.Receipt)
                                {
                                    throw new Exception(DBResources.MsgCORDateEarlierCODate);
                                }
                                else
                                {
                                    throw new Exception(DBResources.MsgCIRDateEarlierCIDate);
                                }
                            }
                            consignEntryInv = new TConsignEntryInv();
                            consignEntryInv.FBillType = consignEntryInvReturnTemp.FBillType;
                            consignEntryInv.FIDAB = consignEntryInvReturnTemp.FIDAB;
                            consignEntryInv.FIDBill = consign.FIDBill;
                            consignEntryInv.FNoBill = consign.FNoBill;
                            consignEntryInv.FBillType = consign.FBillType;
                            consignEntryInv.FDate = consignEntryInvReturnTemp.FDate;
                            consignEntryInv.FIDInv = consignEntryInvReturnTemp.FIDInv;
                            consignEntryInv.FPrice = consignEntryInvReturnTemp.FPrice;
                            consignEntryInv.FQty = invReturnEntry.Qty;
                            consignEntryInv.FDiscount = consignEntryInvReturnTemp.FDiscount;
                            consignEntryInv.FDisAmount = consignEntryInvReturnTemp.FDisAmount;
                            consignEntryInv.FTaxRate = consignEntryInvReturnTemp.FTaxRate;
                            consignEntryInv.FRate = consignEntryInvReturnTemp.FRate;
                            consignEntryInv.FCur = consignEntryInvReturnTemp.FCur;
                            // Amounts are rounded at each step. For example, price 10, Qty 3,
                            // FRate 1 and FTaxRate 13 give FAmount 30.00, FCurAmount 30.00 and
                            // FTax 3.90.
                            consignEntryInv.FAmount = Math.Round(consignEntryInvReturnTemp.FPrice * consignEntryInv.FQty, 2);
                            consignEntryInv.FCurAmount = Math.Round(consignEntryInv.FAmount * consignEntryInv.FRate, 2);
                            consignEntryInv.FTax = Math.Round((decimal)(consignEntryInv.FCurAmount * consignEntryInvReturnTemp.FTaxRate) / 100, 2);
                            // The direction sign is +1 for receipts and -1 for all other bill
                            // types.
                            if (bill.BillType == BusinessType.Receipt)
                            {
                                consignEntryInv.FInout = 1;
                            }
                            else
                            {
                                consignEntryInv.FInout = -1;
                            }
                            consignEntryInv.FIDLocation = consignEntryInvReturnTemp.FIDLocation;
                            consignEntryInv.FIsConsignment = consignEntryInvReturnTemp.FIsConsignment;
                            consignEntryInv.FLocation = consignEntryInvReturnTemp.FLocation;
                            consignEntryInv.FRefNo = consignEntryInvReturnTemp.FNoBill;
                            consignEntryInv.FDesc = consignEntryInvReturnTemp.FDesc;
                            consignEntryInv.FEntryID = consignEntryInvReturnTemp.FEntryID;

                            consignEntryInv.FAccountEntryID = consignEntryInvReturnTemp.FAccountEntryID;
                            consignEntryInv.FSettleType = consignEntryInvReturnTemp.FBillType;
                            // FReturnEntryID links the return to the original line. The reversal
                            // step reads this id to restore that line's return totals.
                            consignEntryInv.FReturnEntryID = consignEntryInvReturnTemp.FIDBillEntryInv;
                            consignEntryInv.FReturnBillID = consignEntryInvReturnTemp.FIDBill;
                            consignEntryInv.FReturnQty = invReturnEntry.Qty;

                            // The original line accumulates returned quantity and amounts, and the
                            // reversal step subtracts them again when this bill is re-saved.
                            consignEntryInvReturnTemp.FReturnAmount += consignEntryInv.FAmount;
                            consignEntryInvReturnTemp.FReturnCurAmount += consignEntryInv.FCurAmount;
                            consignEntryInvReturnTemp.FReturnQty += consignEntryInv.FReturnQty;
                            // Each cost variant is valued at the original price times the returned
                            // quantity.
                            consignEntryInv.FUnitCost = consignEntryInvReturnTemp.FPrice;
                            consignEntryInv.FCost = Math.Round(consignEntryInvReturnTemp.FPrice * consignEntryInv.FQty, 2);
                            consignEntryInv.FUnitCostFIFO = consignEntryInv.FUnitCost;
                            consignEntryInv.FCostFIFO = consignEntryInv.FCost;
                            consignEntryInv.FUnitCostLIFO = consignEntryInv.FUnitCost;
                            consignEntryInv.FCostLIFO = consignEntryInv.FCost;
                            entryInvList.Add(consignEntryInv);
                            // Only lines with positive tax are passed to the tax helper.
                            entryAccountSettleHashTable = SetAccountEntrySettle(entryAccountSettleHashTable, consignEntryInv, bill);
                            if (consignEntryInv.FTax > 0)
                            {
                                entryAccountTaxHashTable = SetAccountEntryTax(entryAccountTaxHashTable, consignEntryInv, bill);
                            }
                            entities.AddToTConsignEntryInv(consignEntryInv);
                        }


                        // Return lines are summed per original bill and per original account
                        // entry, so one set of account lines is generated for each group. This
                        // holds however many items came from that group.
                        var entryGrouping = entryInvList.GroupBy(p => new { p.FSettleType, p.FRefNo, p.FAccountEntryID }).Select(g => new { Key = g.Key, CurAmount = g.Sum(c => c.FCurAmount), Tax = g.Sum(c => c.FTax) });
                        foreach (var entry in entryGrouping)
                        {
                            // Finds the original bill's account line by type, number and entry id,
                            // plus its header. That header's FPayAmount is increased below.
                            TConsignEntryAccount accountEntryOld = entities.TConsignEntryAccount.Where(c => c.FIDAB == bill.IDAB && c.FBillType == entry.Key.FSettleType && c.FNoBill == entry.Key.FRefNo && c.FEntryID == entry.Key.FAccountEntryID).FirstOrDefault();
                            TConsign consignExist = entities.TConsign.Where(c => c.FIDAB == bill.IDAB && c.FBillType == entry.Key.FSettleType && c.FNoBill == entry.Key.FRefNo).FirstOrDefault();
                            //归属
                            consignEntryAccount = new TConsignEntryAccount();
                            // Return line, credited to IDAcctReturn in the nature currency at rate
                            // 1 for the group's FCurAmount. For example, a group of 30.00 with tax
                            // 3.90 credits 30.00 here.
                            consignEntryAccount.FNoNature = (entryAmountNature);
                            consignEntryAccount.FDate = bill.Date;
                            consignEntryAccount.FIDAB = bill.IDAB;
                            consignEntryAccount.FIDBill = consign.FIDBill;
                            consignEntryAccount.FBillType = consign.FBillType;
                            consignEntryAccount.FNoBill = consign.FNoBill;
                            consignEntryAccount.FIDAcct = bill.IDAcctReturn;
                            consignEntryAccount.FEntryType = (accountEntryOld.FEntryType);
                            consignEntryAccount.FCur = bill.NatureCur;
                            consignEntryAccount.FRate = 1;
                            consignEntryAccount.FAmount = entry.CurAmount;
                            consignEntryAccount.FCurAmount = entry.CurAmount;
                            consignEntryAccount.FDC = credit;
                            consignEntryAccount.FDesc = accountEntryOld.FDesc;
                            consignEntryAccount.FEntryID = dbEntryID;
                            dbEntryID++;
                            consignEntryAccount.FSettleType = accountEntryOld.FBillType;
                            consignEntryAccount.FRefNo = accountEntryOld.FNoBill;
                            consignEntryAccount.FIDSettle = (accountEntryOld.FIDBill);
                            consignEntryAccount.FVoucherNo = (accountEntryOld.FVoucherNo == null ? "" : accountEntryOld.FVoucherNo);
                            entities.AddToTConsignEntryAccount(consignEntryAccount);

                            //税
                            if (entry.Tax != 0)
                            {
                                // Tax line, written only when the group tax is non-zero and
                                // credited to IDAcctTax. In the example it credits 3.90.
                                consignEntryAccount = new TConsignEntryAccount();
                                consignEntryAccount.FNoNature = (taxAccountNature);
                                consignEntryAccount.FDate = bill.Date;
                                consignEntryAccount.FIDAB = bill.IDAB;
                                consignEntryAccount.FIDBill = consign.FIDBill;
                                consignEntryAccount.FBillType = consign.FBillType;
                                consignEntryAccount.FNoBill = consign.FNoBill;
                                consignEntryAccount.FIDAcct = bill.IDAcctTax;
                                consignEntryAccount.FEntryType = (accountEntryOld.FEntryType);
                                consignEntryAccount.FCur = bill.NatureCur;
                                consignEntryAccount.FRate = 1;
                                consignEntryAccount.FAmount = entry.Tax;
                                consignEntryAccount.FCurAmount = entry.Tax;
                                consignEntryAccount.FDC = credit;
                                consignEntryAccount.FDesc = accountEntryOld.FDesc;
                                consignEntryAccount.FEntryID = dbEntryID;
                                dbEntryID++;
                                consignEntryAccount.FSettleType = accountEntryOld.FBillType;
                                consignEntryAccount.FRefNo = accountEntryOld.FNoBill;
                                consignEntryAccount.FIDSettle = (accountEntryOld.FIDBill);
                                consignEntryAccount.FVoucherNo = (accountEntryOld.FVoucherNo == null ? "" : accountEntryOld.FVoucherNo);
                                entities.AddToTConsignEntryAccount(consignEntryAccount);
                            }

                            //应收/应付
                            consignEntryAccount = new TConsignEntryAccount();
                            // Payable or receivable line, debited for amount plus tax. In the
                            // example it debits 33.90, which balances the 30.00 and 3.90 credits.
                            consignEntryAccount.FNoNature = (amountNature);
                            consignEntryAccount.FDate = bill.Date;
                            consignEntryAccount.FIDAB = bill.IDAB;
                            consignEntryAccount.FIDBill = consign.FIDBill;
                            consignEntryAccount.FBillType = consign.FBillType;
                            consignEntryAccount.FNoBill = consign.FNoBill;
                            consignEntryAccount.FIDAcct = bill.IDAcctARAP;
                            consignEntryAccount.FEntryType = EntryType.ReturnCommon;
                            consignEntryAccount.FCur = bill.NatureCur;
                            consignEntryAccount.FRate = 1;
                            consignEntryAccount.FCurAmount = entry.CurAmount + entry.Tax;
                            consignEntryAccount.FAmount = consignEntryAccount.FCurAmount;
                            consignEntryAccount.FDC = debit;
                            consignEntryAccount.FDesc = accountEntryOld.FDesc;
                            consignEntryAccount.FEntryID = dbEntryID;
                            dbEntryID++;
                            consignEntryAccount.FSettleType = accountEntryOld.FBillType;
                            consignEntryAccount.FRefNo = accountEntryOld.FNoBill;
                            consignEntryAccount.FIDSettle = (accountEntryOld.FIDBill);
                            consignEntryAccount.FVoucherNo = (accountEntryOld.FVoucherNo == null ? "" : accountEntryOld.FVoucherNo);
                            entities.AddToTConsignEntryAccount(consignEntryAccount);

                            // The same sum is added to the original bill's paid amount and to this
                            // header's total. Because this line carries amountNature, a re-save
                            // reverses it.
                            consignExist.FPayAmount += entry.CurAmount + entry.Tax;
                            consign.FCurAmount += entry.CurAmount + entry.Tax;
                        }

                    }
                }

                // Derives the header amount from the accumulated currency total using the header
                // rate. For example, FCurAmount 67.80 at FRate 2 gives FAmount 33.90.
                consign.FAmount = Math.Round(consign.FCurAmount / consign.FRate, 2);

                entities.SaveChanges();

                // Commits everything saved since the scope opened. Any exception thrown earlier
                // skips this call and rolls all of it back.
                ts.Complete();

                rtn = bill.IDBill;
            }
            return rtn;
        }
    }
}
