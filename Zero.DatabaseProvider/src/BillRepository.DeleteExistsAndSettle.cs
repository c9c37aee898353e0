using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        public void DeleteBill(long IDAB, long id)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                DeleteAll(entities.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDBill == id));
                DeleteAll(entities.TBillEntryInv.Where(c => c.FIDAB == IDAB && c.FIDBill == id));
                DeleteAll(entities.TBill.Where(c => c.FIDAB == IDAB && c.FIDBill == id));
                entities.SaveChanges();
                scope.Complete();
            }
        }

        public void DeleteBill(long IDAB, long id, bool isConsign)
        {
            if (!isConsign)
            {
                DeleteBill(IDAB, id);
                return;
            }
            using (TransactionScope scope = new TransactionScope())
            {
                DeleteAll(entities.TConsignEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDBill == id));
                DeleteAll(entities.TConsignEntryInv.Where(c => c.FIDAB == IDAB && c.FIDBill == id));
                DeleteAll(entities.TConsign.Where(c => c.FIDAB == IDAB && c.FIDBill == id));
                entities.SaveChanges();
                scope.Complete();
            }
        }

        public void DeleteOrder(long IDAB, long id)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                DeleteAll(entities.TOrderEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDOrder == id));
                DeleteAll(entities.TOrderEntryInv.Where(c => c.FIDAB == IDAB && c.FIDOrder == id));
                DeleteAll(entities.TOrder.Where(c => c.FIDAB == IDAB && c.FIDOrder == id));
                entities.SaveChanges();
                scope.Complete();
            }
        }

        //标记删除 (SaveChanges 时执行)
        private void DeleteAll<T>(IQueryable<T> rows)
        {
            foreach (T row in rows)
            {
                entities.DeleteObject(row);
            }
        }

        public bool BillIsExist(long IDAB, string billType, string noBill)
        {
            return entities.TBill.Any(c => c.FIDAB == IDAB && c.FBillType == billType && c.FNoBill == noBill);
        }

        public bool BillIsExist(long IDAB, string billType, string noBill, bool isConsign)
        {
            if (!isConsign)
            {
                return BillIsExist(IDAB, billType, noBill);
            }
            return entities.TConsign.Any(c => c.FIDAB == IDAB && c.FBillType == billType && c.FNoBill == noBill);
        }

        public bool OrderIsExist(long IDAB, string orderType, string noOrder)
        {
            return entities.TOrder.Any(c => c.FIDAB == IDAB && c.FOrderType == orderType && c.FNoOrder == noOrder);
        }

        //单据类型, 及其往来单位
        public string GetBillTypeById(long IDAB, long id, out long IDBE)
        {
            IDBE = 0;
            TBill tbill = entities.TBill.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBill == id);
            if (tbill == null)
            {
                return "";
            }
            IDBE = tbill.FIDBE;
            return tbill.FBillType;
        }

        //单据中某性质、某方向的分录
        public BillEntryAccount GetEntryAccount(long IDAB, long IDBill, string nature, short dc)
        {
            return entities.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDBill == IDBill && c.FNoNature == nature && c.FDC == dc)
                .Select(c => new BillEntryAccount
                {
                    IDAB = c.FIDAB,
                    IDBill = c.FIDBill,
                    IDAcct = c.FIDAcct,
                    EntryID = c.FEntryID,
                    NoNature = c.FNoNature,
                    DC = c.FDC,
                    Amount = c.FAmount,
                    CurAmount = c.FCurAmount,
                    Desc = c.FDesc,
                    Date = c.FDate
                }).FirstOrDefault();
        }

        //收款/付款 (同 SaveSettle(bill, isConsign), 写入 TBill 各表)
        public long SaveSettle(Bill bill)
        {
            long rtn;
            using (TransactionScope ts = new TransactionScope())
            {
                bool exist = false;
                TBill consign = null;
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
                if (bill.IDBill > 0)
                {
                    consign = entities.TBill.First(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill);
                }
                if (consign == null)
                {
                    consign = new TBill();
                    consign.FIDAB = bill.IDAB;
                }
                else
                {
                    exist = true;

                    var accountEntries = entities.TBillEntryAccount.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill);
                    foreach (TBillEntryAccount accountEntry in accountEntries)
                    {
                        if (accountEntry.FNoNature == amountNature)
                        {
                            TBill consignTemp = entities.TBill.Where(c => c.FIDAB == bill.IDAB && c.FBillType == accountEntry.FSettleType && c.FNoBill == accountEntry.FRefNo).FirstOrDefault();
                            consignTemp.FPayAmount -= accountEntry.FCurAmount;
                        }
                        entities.DeleteObject(accountEntry);
                    }
                    var invEntries = entities.TBillEntryInv.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill);
                    foreach (var invEntry in invEntries)
                    {
                        var invEntryExist = entities.TBillEntryInv.Where(c => c.FIDAB == bill.IDAB && c.FIDBillEntryInv == invEntry.FReturnEntryID).FirstOrDefault();
                        invEntryExist.FReturnQty -= invEntry.FQty;
                        invEntryExist.FReturnAmount-=invEntry.FAmount;
                        invEntryExist.FReturnCurAmount-=invEntry.FCurAmount;
                        entities.DeleteObject(invEntry);
                    }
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
                    entities.AddToTBill(consign);
                }
                entities.SaveChanges();

                bill.IDBill = consign.FIDBill;

                TBillEntryAccount consignEntryAccount = null;
                int dbEntryID = bill.AccountEntries.Count;
                consign.FCurAmount = 0;
                foreach (var accountEntry in bill.AccountEntries)
                {
                    if (accountEntry.EntryType == EntryType.Settle)
                    {
                        //预付次级科目沉淀的账
                        consignEntryAccount = new TBillEntryAccount();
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
                        consignEntryAccount.FCurAmount = Math.Round(accountEntry.Amount * consignEntryAccount.FRate, 2);
                        consignEntryAccount.FDC = accountEntry.DC;
                        consignEntryAccount.FDesc = accountEntry.Desc;
                        consignEntryAccount.FEntryID = accountEntry.DBEntryID;
                        consignEntryAccount.FSettleType = "";
                        entities.AddToTBillEntryAccount(consignEntryAccount);
                        entities.SaveChanges();
                    }
                    else
                    {
                        //结算
                        TBillEntryAccount accountEntryOld = entities.TBillEntryAccount.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == accountEntry.IDBill && c.FNoNature == amountNature).FirstOrDefault();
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

                        TBill consignExist = entities.TBill.Where(c => c.FIDAB == bill.IDAB && c.FIDBill == accountEntry.IDBill).FirstOrDefault();
                        consignEntryAccount = new TBillEntryAccount();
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
                        consignEntryAccount.FSettleType = accountEntryOld.FBillType;
                        consignEntryAccount.FRefNo = accountEntryOld.FNoBill;
                        consignEntryAccount.FIDSettle = (accountEntry.IDBill);
                        consignExist.FPayAmount += accountEntry.CurAmount;
                        consignEntryAccount.FIsPay = 1;     // 账龄表扣除的收付款
                        consign.FCurAmount += accountEntry.CurAmount;
                        entities.AddToTBillEntryAccount(consignEntryAccount);
                    }
                }

                //保存仓库明细
                if (bill.InventoryEntries != null)
                {
                    if (bill.InventoryEntries.Count > 0)
                    {
                        TBillEntryInv consignEntryInv = null;
                        Dictionary<long, TBillEntryAccount> entryAccountSettleHashTable = new Dictionary<long, TBillEntryAccount>();
                        Dictionary<long, TBillEntryAccount> entryAccountTaxHashTable = new Dictionary<long, TBillEntryAccount>();
                        List<TBillEntryInv> entryInvList = new List<TBillEntryInv>();

                        foreach (var invReturnEntry in bill.InventoryEntries)
                        {
                            TBillEntryInv consignEntryInvReturnTemp = entities.TBillEntryInv.Where(c => c.FIDAB == bill.IDAB && c.FIDBillEntryInv == invReturnEntry.IDBillEntryInv).FirstOrDefault();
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
                            consignEntryInv = new TBillEntryInv();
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
                            consignEntryInv.FAmount = Math.Round(consignEntryInvReturnTemp.FPrice * consignEntryInv.FQty, 2);
                            consignEntryInv.FCurAmount = Math.Round(consignEntryInv.FAmount * consignEntryInv.FRate, 2);
                            consignEntryInv.FTax = Math.Round((decimal)(consignEntryInv.FCurAmount * consignEntryInvReturnTemp.FTaxRate) / 100, 2);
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
                            consignEntryInv.FReturnEntryID = consignEntryInvReturnTemp.FIDBillEntryInv;
                            consignEntryInv.FReturnBillID = consignEntryInvReturnTemp.FIDBill;
                            consignEntryInv.FReturnQty = invReturnEntry.Qty;

                            consignEntryInvReturnTemp.FReturnAmount += consignEntryInv.FAmount;
                            consignEntryInvReturnTemp.FReturnCurAmount += consignEntryInv.FCurAmount;
                            consignEntryInvReturnTemp.FReturnQty += consignEntryInv.FReturnQty;
                            consignEntryInv.FUnitCost = consignEntryInvReturnTemp.FPrice;
                            consignEntryInv.FCost = Math.Round(consignEntryInvReturnTemp.FPrice * consignEntryInv.FQty, 2);
                            consignEntryInv.FUnitCostFIFO = consignEntryInv.FUnitCost;
                            consignEntryInv.FCostFIFO = consignEntryInv.FCost;
                            consignEntryInv.FUnitCostLIFO = consignEntryInv.FUnitCost;
                            consignEntryInv.FCostLIFO = consignEntryInv.FCost;
                            entryInvList.Add(consignEntryInv);
                            entryAccountSettleHashTable = SetAccountEntrySettle(entryAccountSettleHashTable, consignEntryInv, bill);
                            if (consignEntryInv.FTax > 0)
                            {
                                entryAccountTaxHashTable = SetAccountEntryTax(entryAccountTaxHashTable, consignEntryInv, bill);
                            }
                            entities.AddToTBillEntryInv(consignEntryInv);
                        }


                        var entryGrouping = entryInvList.GroupBy(p => new { p.FSettleType, p.FRefNo, p.FAccountEntryID }).Select(g => new { Key = g.Key, CurAmount = g.Sum(c => c.FCurAmount), Tax = g.Sum(c => c.FTax) });
                        foreach (var entry in entryGrouping)
                        {
                            TBillEntryAccount accountEntryOld = entities.TBillEntryAccount.Where(c => c.FIDAB == bill.IDAB && c.FBillType == entry.Key.FSettleType && c.FNoBill == entry.Key.FRefNo && c.FEntryID == entry.Key.FAccountEntryID).FirstOrDefault();
                            TBill consignExist = entities.TBill.Where(c => c.FIDAB == bill.IDAB && c.FBillType == entry.Key.FSettleType && c.FNoBill == entry.Key.FRefNo).FirstOrDefault();
                            //归属
                            consignEntryAccount = new TBillEntryAccount();
                            consignEntryAccount.FNoNature = (entryAmountNature);
                            consignEntryAccount.FType = bill.BillType == BusinessType.Receipt ? DocType.RecEntry : DocType.PayEntry;   // 退货金额, 不计入已收付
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
                            entities.AddToTBillEntryAccount(consignEntryAccount);

                            //税
                            if (entry.Tax != 0)
                            {
                                consignEntryAccount = new TBillEntryAccount();
                                consignEntryAccount.FNoNature = (taxAccountNature);
                                consignEntryAccount.FType = bill.BillType == BusinessType.Receipt ? DocType.RecEntry : DocType.PayEntry;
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
                                entities.AddToTBillEntryAccount(consignEntryAccount);
                            }

                            //应收/应付
                            consignEntryAccount = new TBillEntryAccount();
                            consignEntryAccount.FNoNature = (amountNature);
                            consignEntryAccount.FDate = bill.Date;
                            consignEntryAccount.FIDAB = bill.IDAB;
                            consignEntryAccount.FIDBill = consign.FIDBill;
                            consignEntryAccount.FBillType = consign.FBillType;
                            consignEntryAccount.FNoBill = consign.FNoBill;
                            consignEntryAccount.FIDAcct = bill.IDAcctARAP;
                            consignEntryAccount.FEntryType = EntryType.ReturnCommon;
                            consignEntryAccount.FIsPay = 1;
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
                            entities.AddToTBillEntryAccount(consignEntryAccount);

                            consignExist.FPayAmount += entry.CurAmount + entry.Tax;
                            consign.FCurAmount += entry.CurAmount + entry.Tax;
                        }

                    }
                }

                consign.FAmount = Math.Round(consign.FCurAmount / consign.FRate, 2);

                entities.SaveChanges();

                ts.Complete();

                rtn = bill.IDBill;
            }
            return rtn;
        }
    }
}
