/*
 * Builds a query for the bills whose entry-account rows refer back to one given bill. The source
 * bill is found by book id and bill id. Its number and type then filter TBillEntryAccount. Each
 * matching entry is joined to its own TBill row and then to that bill's TBusinessEntity row, and
 * the result is projected into Bill models. Nothing runs after the first lookup until the caller
 * enumerates the result.
 */
using System.Linq;
using System.Linq.Expressions;
using Zero.Core.Repositories;

using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {

        public IQueryable<Bill> GetSettleBill(long IDAB, string type, long IDBill)
        {
            // Stays null when the source bill is not found, so callers must check for null before
            // enumerating.
            IQueryable<Bill> GetBill = null;

            // Runs at once, unlike the rest of the method, which only composes a query.
            var bill = entities.TBill.FirstOrDefault(c =>
                    c.FIDAB == IDAB &&
                    c.FIDBill == IDBill);

            if (bill != null)
            {
                // For example, if the source bill has FNoBill X and FBillType T, only entries with
                // FRefNo X, FSettleType T and FBillType equal to the type argument match.
                var SettleBill = entities.TBillEntryAccount.Where(c =>
                    c.FIDAB == bill.FIDAB &&
                    c.FBillType == type &&
                    c.FRefNo == bill.FNoBill &&
                    c.FSettleType == bill.FBillType);

                // Both joins match on the composite key of book id plus record id.
                var SettleBillResult = SettleBill.
                    GroupJoin(entities.TBill,
                        dbentry => new { k1 = dbentry.FIDAB, k2 = dbentry.FIDBill },
                        dbbill => new { k1 = dbbill.FIDAB, k2 = dbbill.FIDBill },
                        (dbentry, dbbillGroup) => new
                        {
                            dbBill = dbbillGroup.FirstOrDefault()
                        });

                var GetBillResult = SettleBillResult.
                    GroupJoin(entities.TBusinessEntity,
                        dbbill => new { k1 = dbbill.dbBill.FIDAB, k2 = dbbill.dbBill.FIDBE },
                        dbBE => new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE },
                        (dbbill, dbbillGroup) => new
                        {
                            dbBill = dbbill,
                            dbBE = dbbillGroup.FirstOrDefault()
                        });

                // Several entry rows can point to the same bill, hence the Distinct.
                GetBill = GetBillResult.
                    Select(c =>
                        new Bill
                        {
                            NoBill = c.dbBill.dbBill.FNoBill,
                            Date = c.dbBill.dbBill.FDate,
                            IDBill = c.dbBill.dbBill.FIDBill,
                            BEName = c.dbBE.FName,
                            BENO = c.dbBE.FNO,
                            Cur = c.dbBill.dbBill.FCur,
                            Rate = c.dbBill.dbBill.FRate,
                            Amount = c.dbBill.dbBill.FAmount,
                            TaxAmount = c.dbBill.dbBill.FTaxAmount,
                            CurAmount = c.dbBill.dbBill.FCurAmount,
                            Desc = c.dbBill.dbBill.FDesc,
                            IDAB = c.dbBill.dbBill.FIDAB,
                            UserNo = c.dbBill.dbBill.FUserNo
                        }).Distinct();

            }
            return GetBill;
        }
    }
}
