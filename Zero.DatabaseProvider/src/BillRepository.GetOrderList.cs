/*
 * Builds one page of orders for a given FIDAB and order type, shown as Bill rows with the business
 * entity's name and number. Date and order-number filters are added only when their keys are set.
 * A grouped join matches orders to TBusinessEntity on FIDAB and FIDBE. The full match count sets
 * Records and Total on the returned key before the page is sorted and cut.
 */
using System;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : Zero.Core.Repositories.IBillRepository
    {
       
        public IQueryable<Bill> GetOrderList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            newQuerykey = querykey;

            var query2 = entities.TOrder.Where(c => c.FIDAB == querykey.IDAB && c.FOrderType == querykey.BusyType);

            // DateTime.MinValue and DateTime.MaxValue mark an open bound, so a default key leaves
            // the date range unfiltered.
            if (querykey.StartDate != DateTime.MinValue)
            {
                query2 = query2.Where(c => c.FDate >= querykey.StartDate);
            }

            if (querykey.EndDate != DateTime.MaxValue)
            {
                query2 = query2.Where(c => c.FDate <= querykey.EndDate);
            }

            if (!string.IsNullOrEmpty(querykey.NoFrom))
            {
                // The order-number range compares strings, not numbers, so "A10" falls before
                // "A9".
                query2 = query2.Where(c => c.FNoOrder.CompareTo(querykey.NoFrom) >= 0);
            }

            if (!string.IsNullOrEmpty(querykey.NoTo))
            {
                query2 = query2.Where(c => c.FNoOrder.CompareTo(querykey.NoTo) <= 0);
            }

            if (!string.IsNullOrEmpty(querykey.No))
            {
                query2 = query2.Where(c => c.FNoOrder.Contains(querykey.No));
            }


            // Joining into a group and taking FirstOrDefault acts as a left join, so orders with
            // no matching entity stay in the result.
            var query = from b in query2
                        join a in entities.TBusinessEntity on new { k1 = b.FIDAB, k2 = b.FIDBE } equals new { k1 = a.FIDAB, k2 = a.FIDBE }
                        into bill
                        select new
                        {
                            dbBill = b,
                            dbBE = bill.FirstOrDefault()
                        };

            var query3 = from c in query
                         select new Bill
                         {
                             NoBill = c.dbBill.FNoOrder,
                             Date = c.dbBill.FDate,
                             IDBill = c.dbBill.FIDOrder, BEName = c.dbBE.FName,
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



            newQuerykey.Records = query3.Count();
            // Rounds up to whole pages: 25 records at RowNum 10 gives Total 3.
            newQuerykey.Total = (int)System.Math.Ceiling((double)newQuerykey.Records / (double)newQuerykey.RowNum);
            // Page is 1-based: Page 2 with RowNum 10 skips 10 rows and takes 10. Sorting before
            // Skip keeps the pages from overlapping.
            return query3.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }
    }
}
