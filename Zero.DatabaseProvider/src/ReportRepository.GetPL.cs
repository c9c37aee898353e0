/*
 * Builds a profit-and-loss list for one account book by pairing each income and expense account
 * with its entries in the requested period and in the same period a year earlier. Each account
 * whose entries net to a nonzero amount in either period becomes one ReportAccount. The LINQ
 * queries only compose, and nothing is read until the foreach enumerates query2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.DatabaseProvider {
    public partial class ReportRepository : IReportRepository {

        public List<ReportAccount> GetPL(long IDAB, DateTime dateFrom, DateTime dateTo) {
            // Shifts both bounds back one year for the comparison period, so a 29 February bound
            // becomes 28 February.
            DateTime lastDateFrom = dateFrom.AddYears(-1);
            DateTime lastDateTo = dateTo.AddYears(-1);

            List<ReportAccount> ret = new List<ReportAccount>();
            var accountSet = from c in entities.TAccount
                             where (c.FIDAB == IDAB)
                             && (
                                (c.FNONature == AccountNature.Revenue) ||
                                (c.FNONature == AccountNature.SalesReturn) ||
                                (c.FNONature == AccountNature.OtherIncome) ||
                                (c.FNONature == AccountNature.COGS) ||
                                (c.FNONature == AccountNature.PurchasesReturn) ||
                                (c.FNONature == AccountNature.Expenses) ||
                                (c.FNONature == AccountNature.ProvisionForBadDebt) ||
                                (c.FNONature == AccountNature.OtherExpenses)                                
                             )
                             select c;

            // Both bounds are inclusive, so entries dated exactly on dateFrom or dateTo are
            // counted.
            var entrySet = from c in entities.TBillEntryAccount
                           where (c.FIDAB == IDAB) && (c.FDate >= dateFrom) && (c.FDate <= dateTo)
                           select c;

            // The group join with into keeps an account that has no entries in this period and
            // gives it an empty group, so accounts active only last year still reach the loop.
            var query = from dbAccount in accountSet
                        join dbEntry in entrySet on new { k1 = dbAccount.FIDAB, k2 = dbAccount.FIDAcct }
                        equals new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDAcct } into dbEntryGroup
                        select new { account = dbAccount, accountCurAmount = dbEntryGroup };

            var entrySetLast = from c in entities.TBillEntryAccount
                               where (c.FIDAB == IDAB) && (c.FDate >= lastDateFrom) && (c.FDate <= lastDateTo)
                               select c;

            // A second group join on the same keys attaches last year's entries, so each row holds
            // the account plus both period groups.
            var query2 = from dbAccount in query
                         join dbEntry in entrySetLast on new { k1 = dbAccount.account.FIDAB, k2 = dbAccount.account.FIDAcct }
                         equals new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDAcct } into dbEntryGroup
                         select new { account = dbAccount.account, accountCurAmount1 = dbAccount.accountCurAmount, accountCurAmount2 = dbEntryGroup };

            foreach (var item in query2) {
                if (item.accountCurAmount1.Count() > 0 || item.accountCurAmount2.Count() > 0) {
                    ReportAccount a = new ReportAccount();
                    a.IDAB = item.account.FIDAB;
                    a.IDAcct = item.account.FIDAcct;
                    a.NO = item.account.FNO;
                    a.Name = item.account.FName;
                    a.NONature = item.account.FNONature;
                    a.DC = item.account.FDC;                    
                    if (item.accountCurAmount1.Count() > 0) {
                        // Each entry is weighted by its FDC and the total is negated. For example,
                        // entries of 100 with FDC 1 and 30 with FDC -1 sum to 70 and are stored as
                        // -70.
                        a.CurAmount1 = -item.accountCurAmount1.Sum(c => c.FCurAmount*c.FDC);
                    }
                    if (item.accountCurAmount2.Count() > 0) {
                        a.CurAmount2 = -item.accountCurAmount2.Sum(c => c.FCurAmount * c.FDC);
                    }
                    // An account whose entries cancel to zero in both periods is left out even
                    // though it had entries.
                    if (a.CurAmount1 != 0 || a.CurAmount2 != 0) {
                        ret.Add(a);
                    }
                }
            }
            return ret;
        }
    }
}
