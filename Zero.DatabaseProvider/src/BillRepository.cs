/*
 * Builds a bill's accounting entries from its inventory-entry lines, with one entry per source
 * bill id, for both the regular and the consignment entry types. Each helper takes a running
 * dictionary keyed by the line's FIDBill and looks up the entry for that key, or creates one. It
 * then overwrites the entry's descriptive fields and adds the line's amount to its totals, so
 * calling it once per line merges lines that share a source bill. The tax helpers add FTax into
 * debit tax-receivable entries dated with the bill. The settlement helpers add FCurAmount into
 * accounts-receivable entries dated with the line. The dictionary passed in is the same object
 * that is modified and returned, so callers can feed the result into the next call.
 */
using System.Collections.Generic;
using Zero.Core;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using System.Data.Entity;
using Zero.Core.Repositories;
using System.Transactions;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
   {
       /// <summary>
       /// 设置分录信息（税金）
       /// </summary>
       /// <param name="accountEntries"></param>
       /// <param name="invEntryDB"></param>
       /// <param name="bill"></param>
       /// <returns></returns>
       private Dictionary<long, TBillEntryAccount> SetAccountEntryTax(Dictionary<long, TBillEntryAccount> accountEntries, TBillEntryInv invEntryDB,Bill bill)
       {
           TBillEntryAccount entryAccount = new TBillEntryAccount();
           Dictionary<long, TBillEntryAccount> accountEntriesN = new Dictionary<long, TBillEntryAccount>();
           // After this assignment accountEntriesN refers to the caller's dictionary, so every Add
           // below is visible through the argument as well as through the return value.
           accountEntriesN = accountEntries;
           // The key is the source bill id of the inventory line, so all lines from one source
           // bill fold into a single tax entry.
           if(accountEntriesN.ContainsKey(invEntryDB.FIDBill))
           {
               entryAccount = accountEntriesN[invEntryDB.FIDBill];
           }
           else
           {
               entryAccount = new TBillEntryAccount();
           }                  
           // Descriptive fields are overwritten on every call, so when several lines share a key,
           // the last line processed decides FRefNo, FSettleType and FIDAB.
           entryAccount.FRefNo = invEntryDB.FNoBill;
           entryAccount.FSettleType = invEntryDB.FBillType;
           entryAccount.FBillType = bill.BillType;
           // Tax lines always post as a debit to the tax-receivable nature, whatever the source
           // line's type.
           entryAccount.FDC = EntryDC.Debit;
           entryAccount.FNoNature = AccountNature.TaxReceivable;
           entryAccount.FIDAB = invEntryDB.FIDAB;
           entryAccount.FDate = bill.Date;
           // The entry is kept in the bill's native currency at rate 1, which is why FAmount and
           // FCurAmount receive the same addition.
           entryAccount.FCur = bill.NatureCur;
           entryAccount.FRate = 1;
           // Totals accumulate rather than overwrite: two lines with the same FIDBill and taxes of
           // 10 and 5 leave FAmount and FCurAmount at 15.
           entryAccount.FAmount += invEntryDB.FTax;
           entryAccount.FCurAmount += invEntryDB.FTax;
           // Only a newly created entry is added; an entry fetched from the dictionary is already
           // stored there and was updated in place.
           if (!accountEntriesN.ContainsKey(invEntryDB.FIDBill))
           {
               accountEntriesN.Add(invEntryDB.FIDBill, entryAccount);
           }
           return accountEntriesN;
       }


       /// <summary>
       /// 设置分录信息（寄售税金）
       /// </summary>
       /// <param name="accountEntries"></param>
       /// <param name="invEntryDB"></param>
       /// <param name="bill"></param>
       /// <returns></returns>
       private Dictionary<long, TConsignEntryAccount> SetAccountEntryTax(Dictionary<long, TConsignEntryAccount> accountEntries, TConsignEntryInv invEntryDB, Bill bill)
       {
           // Consignment counterpart of the tax helper above: the same lookup, overwrite and
           // accumulate steps, applied to TConsignEntryAccount and TConsignEntryInv.
           TConsignEntryAccount entryAccount = new TConsignEntryAccount();
           Dictionary<long, TConsignEntryAccount> accountEntriesN = new Dictionary<long, TConsignEntryAccount>();
           accountEntriesN = accountEntries;
           if (accountEntriesN.ContainsKey(invEntryDB.FIDBill))
           {
               entryAccount = accountEntriesN[invEntryDB.FIDBill];
           }
           else
           {
               entryAccount = new TConsignEntryAccount();
           }
           entryAccount.FRefNo = invEntryDB.FNoBill;
           entryAccount.FSettleType = invEntryDB.FBillType;
           entryAccount.FBillType = bill.BillType;
           entryAccount.FDC = EntryDC.Debit;
           entryAccount.FNoNature = AccountNature.TaxReceivable;
           entryAccount.FIDAB = invEntryDB.FIDAB;
           entryAccount.FDate = bill.Date;
           entryAccount.FCur = bill.NatureCur;
           entryAccount.FRate = 1;
           // With no prior entry for the key, the new entry starts from the line's own tax,
           // because the fields of a fresh entry start at their defaults.
           entryAccount.FAmount += invEntryDB.FTax;
           entryAccount.FCurAmount += invEntryDB.FTax;
           if (!accountEntriesN.ContainsKey(invEntryDB.FIDBill))
           {
               accountEntriesN.Add(invEntryDB.FIDBill, entryAccount);
           }
           return accountEntriesN;
       }

       /// <summary>
       ///  设置分录信息（结算）
       /// </summary>
       /// <param name="accountEntries"></param>
       /// <param name="invEntryDB"></param>
       /// <returns></returns>
       private Dictionary<long, TBillEntryAccount> SetAccountEntrySettle(Dictionary<long, TBillEntryAccount> accountEntries, TBillEntryInv invEntryDB,Bill bill)
       {
           TBillEntryAccount entryAccount = new TBillEntryAccount();
           Dictionary<long, TBillEntryAccount> accountEntriesN = new Dictionary<long, TBillEntryAccount>();
           accountEntriesN = accountEntries;
           if (accountEntriesN.ContainsKey(invEntryDB.FIDBill))
           {
               entryAccount = accountEntriesN[invEntryDB.FIDBill];
           }
           else
           {
               entryAccount = new TBillEntryAccount();
           }
           // The entry's own FIDBill and FNoBill come from the bill being built, while the
           // dictionary key and FRefNo come from the source line.
           entryAccount.FIDBill = bill.IDBill;
           entryAccount.FNoBill = bill.NoBill;
           entryAccount.FBillType = bill.BillType;
           // The line's FCurAmount is added to both totals, because the rate is fixed at 1 in the
           // native currency.
           entryAccount.FAmount += invEntryDB.FCurAmount;
           entryAccount.FCurAmount += invEntryDB.FCurAmount;
           entryAccount.FCur = bill.NatureCur;
           entryAccount.FRate = 1;
           entryAccount.FRefNo = invEntryDB.FNoBill;
           entryAccount.FSettleType = invEntryDB.FBillType;
           // Settlement entries use the accounts-receivable nature, and this method leaves FDC
           // unset.
           entryAccount.FNoNature = AccountNature.AccountsReceivable;
           entryAccount.FIDAB = invEntryDB.FIDAB;
           // Unlike the tax entries, the date comes from the source line, so the last merged line
           // decides it.
           entryAccount.FDate = invEntryDB.FDate;
           if (!accountEntriesN.ContainsKey(invEntryDB.FIDBill))
           {
               accountEntriesN.Add(invEntryDB.FIDBill, entryAccount);
           }
           return accountEntriesN;
       }


       /// <summary>
       ///  设置分录信息（结算）
       /// </summary>
       /// <param name="accountEntries"></param>
       /// <param name="invEntryDB"></param>
       /// <returns></returns>
       private Dictionary<long, TConsignEntryAccount> SetAccountEntrySettle(Dictionary<long, TConsignEntryAccount> accountEntries, TConsignEntryInv invEntryDB, Bill bill)
       {
           // Consignment counterpart of the settlement helper above, giving one
           // accounts-receivable entry per source bill id.
           TConsignEntryAccount entryAccount = new TConsignEntryAccount();
           Dictionary<long, TConsignEntryAccount> accountEntriesN = new Dictionary<long, TConsignEntryAccount>();
           accountEntriesN = accountEntries;
           if (accountEntriesN.ContainsKey(invEntryDB.FIDBill))
           {
               entryAccount = accountEntriesN[invEntryDB.FIDBill];
           }
           else
           {
               entryAccount = new TConsignEntryAccount();
           }
           entryAccount.FIDBill = bill.IDBill;
           entryAccount.FNoBill = bill.NoBill;
           entryAccount.FBillType = bill.BillType;
           entryAccount.FAmount += invEntryDB.FCurAmount;
           entryAccount.FCurAmount += invEntryDB.FCurAmount;
           entryAccount.FCur = bill.NatureCur;
           entryAccount.FRate = 1;
           entryAccount.FRefNo = invEntryDB.FNoBill;
           entryAccount.FSettleType = invEntryDB.FBillType;
           entryAccount.FNoNature = AccountNature.AccountsReceivable;
           entryAccount.FIDAB = invEntryDB.FIDAB;
           // Returns the same dictionary it received, now holding the merged entry for this line's
           // source bill.
           entryAccount.FDate = invEntryDB.FDate;
           if (!accountEntriesN.ContainsKey(invEntryDB.FIDBill))
           {
               accountEntriesN.Add(invEntryDB.FIDBill, entryAccount);
           }
           return accountEntriesN;
       }
   
   }
}
