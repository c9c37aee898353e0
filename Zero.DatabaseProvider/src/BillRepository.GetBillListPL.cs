/*
 * Builds a paged, filtered query of unbalanced bills for one IDAB value and business type, each
 * paired with its business entity. Optional filters narrow the same IQueryable step by step. The
 * full count and the page count are then written to newQuerykey before one page, sorted by bill
 * number, is returned.
 */
using System;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {

        public IQueryable<Bill> GetBillListPL(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            newQuerykey = querykey;
            var dbbill = from c in entities.TBill
                         where c.FIDAB == querykey.IDAB && c.FBillType == querykey.BusyType
                         && c.FIsBalance == 0
                         select c;

            #region
            if (querykey.BusyType == Core.Infrastructure.BusinessType.Invoice ||
                querykey.BusyType == Core.Infrastructure.BusinessType.Purchase ||
                querykey.BusyType == Core.Infrastructure.BusinessType.Expenses)
            {
                // Only invoices, purchases and expenses use this filter. "yes" in any letter case
                // keeps bills with a positive FIDBE, and any other value keeps those with zero or
                // below.
                if (querykey.ShowBE.ToLower() == "yes")
                {
                    dbbill = dbbill.Where(c => c.FIDBE > 0);
                }
                else
                {
                    dbbill = dbbill.Where(c => c.FIDBE <= 0);
                }
            }
            #endregion

            #region
            // DateTime.MinValue and DateTime.MaxValue mean no lower or upper date bound.
            if (querykey.StartDate != DateTime.MinValue)
            {
                dbbill = dbbill.Where(c => c.FDate >= querykey.StartDate);
            }
            #endregion

            #region
            if (querykey.EndDate != DateTime.MaxValue)
            {
                dbbill = dbbill.Where(c => c.FDate <= querykey.EndDate);
            }
            #endregion

            #region
            if (!string.IsNullOrEmpty(querykey.NoFrom))
            {
                // Bill numbers compare as strings, not numbers, so "10" falls before "9".
                dbbill = dbbill.Where(c => c.FPackingListNO.CompareTo(querykey.NoFrom) >= 0);
            }
            #endregion

            #region
            if (!string.IsNullOrEmpty(querykey.NoTo))
            {
                dbbill = dbbill.Where(c => c.FPackingListNO.CompareTo(querykey.NoTo) <= 0);
            }
            #endregion

            #region
            if (!string.IsNullOrEmpty(querykey.No))
            {
                dbbill = dbbill.Where(c => c.FPackingListNO.Contains(querykey.No));
            }
            #endregion
            // The group join with FirstOrDefault acts as a left join on IDAB and FIDBE, so bills
            // with no matching entity are kept.
            var result = from bill in dbbill
                         join dbBE in entities.TBusinessEntity on new { k1 = bill.FIDAB, k2 = bill.FIDBE } equals new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE }
                         into dbbillGroup
                         select new { dbBill = bill, dbBE = dbbillGroup.FirstOrDefault() };
            var q1 = from c in result
                     select new Bill
                     {
                         NoBill = c.dbBill.FPackingListNO,
                         Date = c.dbBill.FDate,
                         IDBill = c.dbBill.FIDBill,
                         BEName = c.dbBE.FName,
                         BENO = c.dbBE.FNO,
                         Cur = c.dbBill.FCur,
                         Rate = c.dbBill.FRate,
                         Amount = c.dbBill.FAmount,
                         TaxAmount = c.dbBill.FTaxAmount,
                         CurAmount = c.dbBill.FCurAmount,
                         Desc = c.dbBill.FDesc,
                         IDAB = c.dbBill.FIDAB,
                         UserNo = c.dbBill.FUserNo
                     };
            // The count runs before paging so Records holds every match, not just one page.
            newQuerykey.Records = q1.Count();
            // For example, 45 records at 20 rows gives Ceiling(2.25) = 3 pages.
            newQuerykey.Total = (int)Math.Ceiling(newQuerykey.Records / (double)newQuerykey.RowNum);
            // Page is 1-based, so page 3 of 20 rows skips 40 and takes 20.
            return q1.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }
    }
}
