/*
 * Sums the signed amounts of one account book's entry lines dated in a range whose accounts have
 * revenue, cost or expense natures. The queries are only composed here and run when Count and Sum
 * execute.
 */
using System;
using System.Linq;
using System.Transactions;
using System.Data.Entity.Core.Objects;

using Zero.Core;
using Zero.Core.Model;
using Zero.Core.Repositories;
using Zero.Core.Infrastructure;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        /// <summary>
        /// 查询 本年利润
        /// </summary>
        /// <param name="IDAB">账套ID</param>
        /// <param name="startDate">查询的起始时间</param>
        /// <param name="endDate">查询的截至时间</param>
        /// <returns>sum(贷方数-借方数)</returns>
        public decimal GetRetainedEarnings(long IDAB, DateTime startDate, DateTime endDate)
        {
            //获取科目
            var entity = from c in entities.TAccount
                         where c.FIDAB == IDAB
                             && (c.FNONature == AccountNature.Revenue
                             || c.FNONature == AccountNature.OtherIncome
                             || c.FNONature == AccountNature.SalesReturn
                             || c.FNONature == AccountNature.COGS
                             || c.FNONature == AccountNature.PurchasesReturn
                             || c.FNONature == AccountNature.Expenses
                             || c.FNONature == AccountNature.OtherExpenses
                             || c.FNONature == AccountNature.ProvisionForBadDebt)
                         select c;//根据条件查询账户
            decimal existAmount = 0;
            // Both date bounds are inclusive, so entries dated exactly on startDate or endDate
            // count.
            var entryEntity = from dbEntry in entities.TBillEntryAccount//根据条件查询TBillEntry表
                     where dbEntry.FIDAB == IDAB &&
                     dbEntry.FDate >= startDate && dbEntry.FDate <= endDate
                     select dbEntry;

            // Matching on FIDAB as well as FIDAcct keeps entries joined only to accounts of the
            // same book.
            var entryGroup =
             from dbEntry in entryEntity
             join dbAccount in entity
             on new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDAcct } equals new { k1 = dbAccount.FIDAB, k2 = dbAccount.FIDAcct }
             select new { account = dbAccount, dbEntryGroup = dbEntry };//创建一个临时的实体,为了能够使用join

            // With no matching rows the Sum is skipped and the result stays 0.
            if (entryGroup.Count() > 0)//当查询有结果的时候
            {
                // Each amount is weighted by FDC, e.g. 100 with FDC 1 adds 100 and 100 with FDC -1
                // adds -100.
                existAmount = entryGroup.Sum(c => c.dbEntryGroup.FCurAmount * (decimal)c.dbEntryGroup.FDC);
            }
            return existAmount;
        }
    }
}
