/*
 * Builds a per-account balance report for the account book IDAB, with one signed total as of the
 * given date and another as of one year earlier. Every account in the book is group-joined first
 * to its entries up to date, then to its entries up to lastDate. Only accounts with a nonzero
 * total come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Zero.Core;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        public List<ReportAccount> GetBL(long IDAB,DateTime date)
        {
            var lastDate = date.AddYears(-1);
            var reportAccountList = new List<ReportAccount>();

            var dbAccountList = from dbAccount in entities.TAccount where dbAccount.FIDAB == IDAB select dbAccount;
            var dbEntryList = from dbEntry in entities.TBillEntryAccount where dbEntry.FIDAB == IDAB && dbEntry.FDate <= date select dbEntry;

            // The group join keeps every account, even one with no entries, whose group g is then
            // empty. Matching on both FIDAB and FIDAcct ties entries to the right book.
            var queryList =
                from dbAccount in dbAccountList
                join dbEntryGroup in dbEntryList
                on new { k1 = dbAccount.FIDAB, k2 = dbAccount.FIDAcct } equals new { k1 = dbEntryGroup.FIDAB, k2 = dbEntryGroup.FIDAcct } into g
                select new { account = dbAccount, accountCurAmount = g };

            // This is a running total up to one year before date, not the movement within that
            // year.
            var dbEntryList2 = from dbEntry in entities.TBillEntryAccount where dbEntry.FIDAB == IDAB && dbEntry.FDate <= lastDate select dbEntry;

            var queryList2 =
                from dbAccount in queryList
                join dbEntryGroup in dbEntryList2
                on new { k1 = dbAccount.account.FIDAB, k2 = dbAccount.account.FIDAcct } equals new { k1 = dbEntryGroup.FIDAB, k2 = dbEntryGroup.FIDAcct } into g
                select new {
                    account = dbAccount.account,
                    accountCurAmount1 = dbAccount.accountCurAmount,
                    accountCurAmount2 = g
                };

            // The queries above are deferred, so they run against the database only when this loop
            // enumerates them.
            foreach (var queryResult in queryList2)
            {
                if (queryResult.accountCurAmount1.Count() > 0 || queryResult.accountCurAmount2.Count() > 0)
                {
                    ReportAccount reportAccount = new ReportAccount();
                    reportAccount.IDAB = queryResult.account.FIDAB;
                    reportAccount.IDAcct = queryResult.account.FIDAcct;
                    reportAccount.NO = queryResult.account.FNO;
                    reportAccount.Name = queryResult.account.FName;
                    reportAccount.NONature = queryResult.account.FNONature;
                    reportAccount.DC = queryResult.account.FDC;
                    if (queryResult.accountCurAmount1.Count() > 0)
                    {
                        // Each entry is weighted by its FDC, so entries of 100 with FDC 1 and 30
                        // with FDC -1 give 70.
                        reportAccount.CurAmount1 = queryResult.accountCurAmount1.Sum(c => c.FCurAmount * c.FDC);
                    }
                    
                    if (queryResult.accountCurAmount2.Count() > 0)
                    {
                        reportAccount.CurAmount2 = queryResult.accountCurAmount2.Sum(c => c.FCurAmount * c.FDC);
                    }

                    // Accounts with entries whose totals both net to zero are left out of the
                    // report.
                    if (reportAccount.CurAmount1 != 0 || reportAccount.CurAmount2 != 0)
                    {
                        reportAccountList.Add(reportAccount);
                    }
                }
            }
            return reportAccountList;
        }
    }
}
