/*
 * Pages through the recurring orders of one account and order type, with optional date and
 * order-number filters, and attaches each order's business entity name and number. The filtered
 * query counts every match first, writing the record and page totals into the returned key. It
 * then sorts the rows by order number and returns only the requested page.
 */
using System;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {

        public IQueryable<Order> GetOrderRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            newQuerykey = querykey;
            var dbOrders = from c in entities.TOrder
                           where c.FIDAB == querykey.IDAB && c.FOrderType == querykey.BusyType && c.FIsRecurring == 1
                           select c;


            // DateTime.MinValue and DateTime.MaxValue mean an open bound, so those date filters
            // are skipped.
            if (querykey.StartDate != DateTime.MinValue)
            {
                dbOrders = dbOrders.Where(c => c.FDate >= querykey.StartDate);
            }
            if (querykey.EndDate != DateTime.MaxValue)
            {
                dbOrders = dbOrders.Where(c => c.FDate <= querykey.EndDate);
            }

            if (!string.IsNullOrEmpty(querykey.NoFrom))
            {
                // Order numbers are compared as strings, not as numbers, so "10" falls before "9"
                // in a range.
                dbOrders = dbOrders.Where(c => c.FNoOrder.CompareTo(querykey.NoFrom) >= 0);
            }
            if (!string.IsNullOrEmpty(querykey.NoTo))
            {
                dbOrders = dbOrders.Where(c => c.FNoOrder.CompareTo(querykey.NoTo) <= 0);
            }
            if (!string.IsNullOrEmpty(querykey.No))
            {
                dbOrders = dbOrders.Where(c => c.FNoOrder.Contains(querykey.No));
            }
            // Joining into a group and taking FirstOrDefault works as a left join, so an order
            // with no matching business entity still appears.
            var orders = from dbbill in dbOrders
                         join dbBE in entities.TBusinessEntity on new { k1 = dbbill.FIDAB, k2 = dbbill.FIDBE } equals new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE } into dbbillGroup
                         select new
                         {
                             dbBill = dbbill,
                             dbBE = dbbillGroup.FirstOrDefault()
                         } into c
                         select new Order
                         {
                             NoOrder = c.dbBill.FNoOrder,
                             Date = c.dbBill.FDate,
                             IDOrder = c.dbBill.FIDOrder,
                             BEName = c.dbBE.FName,
                             BENO = c.dbBE.FNO,

                             Cur = c.dbBill.FCur,
                             Rate = c.dbBill.FRate,
                             Amount = c.dbBill.FAmount,
                             TaxAmount = c.dbBill.FTaxAmount,
                             CurAmount = c.dbBill.FCurAmount,

                             Desc = c.dbBill.FDesc,
                             IDAB = c.dbBill.FIDAB,
                             UserNo = c.dbBill.FUserNo,

                             Frequency = c.dbBill.FFrequency,
                             RecurringDesc = c.dbBill.FRecurringDesc,
                             Start = c.dbBill.FStart,
                             End = c.dbBill.FEnd
                         };

            // The count runs on the whole filtered set before paging, so Records is the total
            // number of matches and not the size of the page.
            newQuerykey.Records = orders.Count();
            // Rounds up, so a partial last page still counts: 45 records at 20 rows give 3 pages.
            newQuerykey.Total = (int)Math.Ceiling((double)newQuerykey.Records / (double)newQuerykey.RowNum);

            // Page is 1-based, so page 3 at 20 rows skips 40 and takes 20. Sorting by order number
            // first gives the pages a stable order.
            return orders.OrderBy(c => c.NoOrder).Skip(((querykey.Page - 1) * querykey.RowNum)).Take(querykey.RowNum);
        }
    }
}
