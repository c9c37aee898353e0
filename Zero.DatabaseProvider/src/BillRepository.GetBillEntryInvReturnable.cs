/*
 * Builds a deferred query over one bill's inventory lines, pairing each with its account entry and
 * reporting how much of each line is left to return.
 */
using System.Data.Entity.Core.Objects;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository:IBillRepository
    {
        /// <summary>
        /// Nothing hits the database until the caller enumerates the result, so further filtering
        /// or paging composes into the same SQL.
        /// </summary>
        public IQueryable<BillEntryInv> GetBillEntryInvReturnable(long IDAB, long id)
        {
            // Both the FIDAB value and the bill id must match.
            IQueryable<TBillEntryInv> dbInvGroup =
                        from dbInv in entities.TBillEntryInv
                        where dbInv.FIDAB == IDAB && dbInv.FIDBill == id
                        select dbInv;
            // The group join plus FirstOrDefault acts as a left join on the three-part key, taking
            // only the first matching account row.
            return from dbInv in dbInvGroup
                   join dbAccount in entities.TBillEntryAccount
                      on new { dbInv.FIDAB, dbInv.FIDBill, dbInv.FAccountEntryID } equals new { dbAccount.FIDAB, dbAccount.FIDBill, FAccountEntryID = dbAccount.FEntryID } into dbAccountGroup
                   let dbAccount = dbAccountGroup.FirstOrDefault()
                   select new BillEntryInv
                   {
                       // Qty is the quantity still returnable, e.g. FQty 10 with FReturnQty 3
                       // yields 7.
                       IDBillEntryInv = dbInv.FIDBillEntryInv,
                       NoBill = dbInv.FNoBill,
                       IDAccount = dbAccount.FIDAcct,
                       Qty = dbInv.FQty - dbInv.FReturnQty,
                       IDInv = dbInv.FIDInv,
                       Rate = dbAccount.FRate,
                       Price = dbInv.FPrice,
                       TaxRate = dbInv.FTaxRate
                   };
        }
    }
}
