/*
 * Finds the bills that settle a given consignment bill. It first loads the consignment row by
 * account-book id and bill id, then queries entry-account rows that reference that bill and maps
 * each one's own consignment and business entity into a Bill.
 */
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        /// <summary>
        /// The result is a deferred query that runs only when it is enumerated, or null when no
        /// consignment matches.
        /// </summary>
        public IQueryable<Bill> GetSettleBill(long IDAB, string type, long IDBill, bool isConsign)
        {
            IQueryable<Bill> bills=null;
            var bill = entities.TConsign.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBill == IDBill);

            if (bill != null)
            {
                // Entries must match the consignment's number and bill type. Each GroupJoin with
                // FirstOrDefault keeps one joined row per entry. Distinct then collapses entries
                // that point at the same bill.
                bills = entities.TConsignEntryAccount.Where(c => c.FIDAB == bill.FIDAB && c.FBillType == type && c.FRefNo == bill.FNoBill && c.FSettleType == bill.FBillType)
                .GroupJoin(entities.TConsign, inner => new { FIDAB = inner.FIDAB, FIDBill = inner.FIDBill }, outer => new { FIDAB = outer.FIDAB, FIDBill = outer.FIDBill }, (dbentry, dbbillGroup) => new { dbbill = dbbillGroup.FirstOrDefault() })
                .GroupJoin(entities.TBusinessEntity, inner => new { FIDAB = inner.dbbill.FIDAB, FIDBE = inner.dbbill.FIDBE }, outer => new { FIDAB = outer.FIDAB, FIDBE = outer.FIDBE }, (dbbill, dbbillGroup) => new { dbbill, dbBE = dbbillGroup.FirstOrDefault() })
                .Select(c => new Bill()
                {
                    NoBill = c.dbbill.dbbill.FNoBill,
                    Date = c.dbbill.dbbill.FDate,
                    IDBill = c.dbbill.dbbill.FIDBill,
                    BEName = c.dbBE.FName,
                    BENO = c.dbBE.FNO,
                    Cur = c.dbbill.dbbill.FCur,
                    Rate = c.dbbill.dbbill.FRate,
                    Amount = c.dbbill.dbbill.FAmount,
                    TaxAmount = c.dbbill.dbbill.FTaxAmount,
                    CurAmount = c.dbbill.dbbill.FCurAmount,
                    Desc = c.dbbill.dbbill.FDesc,
                    IDAB = c.dbbill.dbbill.FIDAB,
                    UserNo = c.dbbill.dbbill.FUserNo,
                }).Distinct();
                return bills;
            }       
            // Reached only when no consignment matched, so callers get null.
            return bills;
        }
    }
}
