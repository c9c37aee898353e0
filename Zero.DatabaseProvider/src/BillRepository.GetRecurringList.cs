/*
 * Builds one page of recurring bills for a given IDAB and business type, keeping only rows with
 * FIsBalance 0 and FIsRecurring 1. Optional filters are added to one IQueryable, then the bills
 * are joined to business entities and projected into Bill objects. The full result is counted once
 * to set Records and Total, and the returned query is sorted by bill number and limited to the
 * requested page.
 */
using System;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;
using System.Linq.Expressions;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {

        public IQueryable<Bill> GetRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            // Records and Total are written through newQuerykey, while the filters and paging
            // below read from querykey.
            newQuerykey = querykey;
            var dbbill = entities.TBill.Where(
                c => c.FIDAB == querykey.IDAB && c.FBillType == querykey.BusyType &&
                c.FIsBalance == 0 && c.FIsRecurring == 1);
               
            if (querykey.BusyType == Zero.Core.Infrastructure.BusinessType.Invoice ||
                querykey.BusyType == Zero.Core.Infrastructure.BusinessType.Purchase ||
                querykey.BusyType == Zero.Core.Infrastructure.BusinessType.Expenses)
            {
                // For these three types ShowBE must be non-null; "yes" in any case keeps bills
                // with an entity (FIDBE above 0), and any other value keeps only those without.
                if (querykey.ShowBE.ToLower() == "yes")
                    dbbill = dbbill.Where(c => c.FIDBE > 0);
                else
                    dbbill = dbbill.Where(c => c.FIDBE <= 0);
            }

            // MinValue and MaxValue mean that side of the date range is open.
            if (querykey.StartDate != DateTime.MinValue)
                dbbill = dbbill.Where(c => c.FDate >= querykey.StartDate);
            if (querykey.EndDate != DateTime.MaxValue)
                dbbill = dbbill.Where(c => c.FDate <= querykey.EndDate);
            // Bill numbers are compared as strings, so "10" falls before "9" in this range.
            if (!string.IsNullOrEmpty(querykey.NoFrom))
                dbbill = dbbill.Where(c => c.FNoBill.CompareTo(querykey.NoFrom) >= 0);
            if (!string.IsNullOrEmpty(querykey.NoTo))
                dbbill = dbbill.Where(c => c.FNoBill.CompareTo(querykey.NoTo) <= 0);
            if (!string.IsNullOrEmpty(querykey.No))
                dbbill = dbbill.Where(c => c.FNoBill.Contains(querykey.No));
                

            // The group join with FirstOrDefault acts as a left join on IDAB and FIDBE, so bills
            // without a matching entity stay in the result.
            var results = from bill in dbbill
                          join dbBE in entities.TBusinessEntity on new { k1 = bill.FIDAB, k2 = bill.FIDBE } equals new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE } into dbbillGroup
                          select new { dbBill = bill, dbBE = dbbillGroup.FirstOrDefault() } into c
                         
                          select new Bill()
                          {
                              NoBill = c.dbBill.FNoBill,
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
                              UserNo = c.dbBill.FUserNo,
                              Frequency = c.dbBill.FFrequency,
                              RecurringDesc = c.dbBill.FRecurringDesc,
                              Start = c.dbBill.FStart,
                              End = c.dbBill.FEnd
                          };

            newQuerykey.Records = results.Count();
            // Total is the page count, rounded up: 45 records with RowNum 20 gives 3.
            newQuerykey.Total = (int)Math.Ceiling((double)newQuerykey.Records / newQuerykey.RowNum);
            // Page is 1-based: page 3 with RowNum 20 skips 40 rows.
            return results.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }
    }
}
