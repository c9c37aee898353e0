/*
 * Builds a general-ledger listing for one account book as a flat list of GLAccountEntry rows.
 * Account and entry queries are composed first, then group-joined on book id and account id and
 * ordered by account number. The loop emits one header row (Entrytype 0) per account, followed by
 * one detail row (Entrytype 1) per entry dated up to dateTo. Account-level number and name are
 * looked up separately for every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zero.Core.Repositories;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
namespace Zero.DatabaseProvider
{  
    public partial class ReportRepository : IReportRepository
    {
        public List<GLAccountEntry> GetGL(long IDAB, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo)
        {
            DateTime beginDate = new DateTime(1900, 1, 1);
            if (dateFrom > beginDate)
            {
                beginDate = dateFrom;
            }
            List<Zero.Core.Model.GLAccountEntry> glEntryList = new List<GLAccountEntry>();
            var q = from dbAccount in entities.TAccount
                    where dbAccount.FIDAB == IDAB
                    select dbAccount;
            // noFrom and noTo must not be null; an empty string leaves that side of the range
            // open. Bounds compare as strings, so "10" falls before "9".
            if(noFrom.Length>0){
                q = q.Where(c=>c.FNO.CompareTo(noFrom)>= 0);
            }
            if (noTo.Length > 0)
            {
                q = q.Where(c => c.FNO.CompareTo(noTo) <= 0);
            }           
            // Only dateTo limits bills and entries, so every entry on or before that date is
            // included.
            var bills = from b in entities.TBill
                        where b.FIDAB == IDAB && b.FDate <= dateTo
                        select b;
            // Group join plus FirstOrDefault keeps an entry even when no bill matches, leaving b
            // null; the loop reads only a.
            var q1 = from a in entities.TBillEntryAccount
                     where a.FIDAB == IDAB && a.FDate <= dateTo
                     join b in bills on new { k1 = a.FIDAB, k2 = a.FIDBill } equals new { k1 = b.FIDAB, k2 = b.FIDBill } into c
                     select new { a, b = c.FirstOrDefault() };

            // Being a group join, accounts with no entries still appear, with an empty
            // dbEntryGroup, so they still get a header row.
            var q2 = from dbAccount in q
                     join dbEntry in q1 on new { k1 = dbAccount.FIDAB, k2 = dbAccount.FIDAcct } equals new { k1 = dbEntry.a.FIDAB, k2 = dbEntry.a.FIDAcct }
                     into dbEntryGroup
                     orderby dbAccount.FNO
                     select new { account = dbAccount, dbEntryGroup };

            GLAccountEntry p = null;
            long IDlevel = 0;
            // Enumerating here runs the composed query; the level lookups below issue further
            // queries inside the loop.
            foreach (var x in q2)
            {
                p = new GLAccountEntry();
                p.IDAcct = x.account.FIDAcct;
                p.NO = x.account.FNO;
                p.NONature = x.account.FNONature;
                p.Name = x.account.FName;
                // Entrytype 0 marks the account header; level fields start at 0 and "" so accounts
                // without a level keep these values.
                p.Entrytype = 0;
                p.IDAccountLevel = 0;
                p.AccountLevelNo = "";
                p.AccountLevelName = "";
                IDlevel = x.account.FIDAccountLevel;
                // A level id of 0 means the account has no level; the lookup is also restricted to
                // the same book.
                if (IDlevel > 0)
                {
                    var accountLevel=(from dbAccount in entities.TAccountLevel
                                                  where dbAccount.FIDAB == IDAB && dbAccount.FIDAccountLevel == IDlevel
                                                  select dbAccount).FirstOrDefault();
                    if (accountLevel != null)
                    {                        
                            p.IDAccountLevel = accountLevel.FIDAccountLevel;
                            p.AccountLevelName = accountLevel.FName;
                            p.AccountLevelNo = accountLevel.FNO;                        
                    }
                }
                glEntryList.Add(p);
                if (x.dbEntryGroup.Count() > 0)
                {
                    // Within an account, entries sort by date, then by bill number for entries on
                    // the same day.
                    var y = x.dbEntryGroup.OrderBy(c => c.a.FDate).ThenBy(c=>c.a.FNoBill);
                    foreach (var p1 in y)
                    { 
                        // Each detail row repeats the account's number, nature and name so it can
                        // be read without its header.
                        p = new GLAccountEntry();                        
                        p.Date = p1.a.FDate;
                        p.Amount = p1.a.FCurAmount;
                        p.DC = p1.a.FDC;
                        p.Desc = p1.a.FDesc;
                        p.IDAcct = p1.a.FIDAcct;
                        p.NO = x.account.FNO;
                        p.NONature = x.account.FNONature;
                        p.Name = x.account.FName;
                        p.Entrytype = 1;
                        p.BillID = p1.a.FIDBill;
                        // For QTVoucher entries the voucher number is shown instead of the bill
                        // number.
                        if (p1.a.FBillType == BusinessType.QTVoucher)
                        {
                            p.BillNO = p1.a.FVoucherNo;
                        }
                        else
                        {
                            p.BillNO = p1.a.FNoBill;
                        }
                        p.BillType = p1.a.FBillType;
                        p.IDAccountLevel = 0;
                        p.AccountLevelNo = "";
                        p.AccountLevelName = "";
                        // The level lookup is repeated for each detail row, one database query per
                        // entry.
                        IDlevel = x.account.FIDAccountLevel;
                        if (IDlevel > 0)
                        {
                            var accountLevel = (from dbAccount in entities.TAccountLevel
                                                where dbAccount.FIDAB == IDAB && dbAccount.FIDAccountLevel == IDlevel
                                                select dbAccount).FirstOrDefault();
                            if (accountLevel != null)
                            {
                                p.IDAccountLevel = accountLevel.FIDAccountLevel;
                                p.AccountLevelName = accountLevel.FName;
                                p.AccountLevelNo = accountLevel.FNO;
                            }
                        }
                        glEntryList.Add(p);                         
                    }
                }               
            }
            // For example, account 1001 with two entries and account 1002 with none yield four
            // rows: 1001 header, its two entries, 1002 header.
            return glEntryList;
        }
    }  
}
