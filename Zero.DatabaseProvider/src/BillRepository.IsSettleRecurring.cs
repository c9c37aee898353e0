/*
 * Reports whether any bill with the given FIDAB whose FIDRecurringBy equals IDBill has at least
 * one TBillEntryAccount row whose FIDSettle points back at it.
 */
using Zero.Core.Repositories;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity.SqlServer;
namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {

        /// <summary>
        /// 指定的账单是否已结算循环账单
        /// </summary>
        public bool IsSettleRecurring(long IDAB, long IDBill)
        {            
            bool result = false;

            // Group join on the pair (FIDAB, FIDBill) = (FIDAB, FIDSettle), so a bill with no
            // matching entry still appears, with a null dbEntry.
            var joinResult = from dbentry in entities.TBill
                                .Where(c => c.FIDAB == IDAB && c.FIDRecurringBy == IDBill)
                             join group_dbbill in entities.TBillEntryAccount
                                  on new { k1 = dbentry.FIDAB, k2 = dbentry.FIDBill } equals new { k1 = group_dbbill.FIDAB, k2 = group_dbbill.FIDSettle }
                             into dbbillGroup
                             select new
                             {
                                 dbBill = dbentry,
                                 dbEntry = dbbillGroup.FirstOrDefault(),
                             };

            // The query runs when enumerated here, and the loop stops at the first bill that has
            // an entry.
            foreach (var obj in joinResult)
            {
                if (obj.dbEntry != null)
                {
                    result = true;
                    break;
                }
            }

            // Stays false when no bill matches the filter or none has an entry.
            return result;
        }

    }
}
