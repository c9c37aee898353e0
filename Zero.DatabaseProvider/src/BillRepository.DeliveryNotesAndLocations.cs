/*
 * Builds paged, filtered queries over bill and bill-location rows and runs a cost stored
 * procedure. Both list methods start from a base query and add one Where step for each filter set
 * in the QueryKeyBillList. They then project the rows into Bill, count the matches, and write that
 * count and the page total into the out key. Each returns one page ordered by NoBill, and that
 * query runs only when the caller enumerates it. SetCost works apart from these queries, over its
 * own EntityConnection.
 */
using System;
using System.Data;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        /// <summary>
        /// Get a lot of invoice of supplier or customer 
        /// </summary>
        /// <param name="querykey">condition</param>
        /// <param name="newQuerykey">pouup the condition to user</param>
        /// <returns>list of invoice</returns>
        public IQueryable<Bill> GetBillListDN(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            // The out key starts as the input key and only Records and Total are assigned
            // afterwards.
            newQuerykey = querykey;
            IQueryable<TBill> allrecords, records;
            IQueryable<Bill> bills;

            // The base filter keeps rows with a matching FIDAB whose FBillType equals BusyType and
            // whose FIsBalance is zero.
            allrecords = from c in entities.TBill
                         where (c.FIDAB == querykey.IDAB && c.FBillType == querykey.BusyType)
                         && c.FIsBalance == 0
                         select c;

            // Only Invoice, Purchase and Expenses apply ShowBE, so ShowBE must be non-null for
            // them. "yes" in any letter case keeps rows with FIDBE above zero, and any other value
            // keeps rows with FIDBE zero or below.
            if (querykey.BusyType == BusinessType.Invoice
                || querykey.BusyType == BusinessType.Purchase
                || querykey.BusyType == BusinessType.Expenses)
            {
                if (querykey.ShowBE.ToLower() == "yes")
                    allrecords = from c in allrecords
                                 where c.FIDBE > 0
                                 select c;
                else
                    allrecords = from c in allrecords
                                 where c.FIDBE <= 0
                                 select c;
            }

            // DateTime.MinValue and DateTime.MaxValue mean no bound, and both bounds are
            // inclusive.
            if (querykey.StartDate != DateTime.MinValue)
                allrecords = from c in allrecords
                             where c.FDate >= querykey.StartDate
                             select c;
            if (querykey.EndDate != DateTime.MaxValue)
                allrecords = from c in allrecords
                             where c.FDate <= querykey.EndDate
                             select c;
            // NoFrom and NoTo compare FDeliveryNO as strings, not numbers, and both ends are
            // inclusive.
            if (!string.IsNullOrEmpty(querykey.NoFrom))
                allrecords = from c in allrecords
                             where c.FDeliveryNO.CompareTo(querykey.NoFrom) >= 0
                             select c;
            if (!string.IsNullOrEmpty(querykey.NoTo))
                allrecords = from c in allrecords
                             where c.FDeliveryNO.CompareTo(querykey.NoTo) <= 0
                             select c;
            // No is a substring match on FDeliveryNO.
            if (!string.IsNullOrEmpty(querykey.No))
                allrecords = from c in allrecords
                             where c.FDeliveryNO.Contains(querykey.No)
                             select c;

            // The group join with FirstOrDefault acts as a left join, so bills with no
            // TBusinessEntity row matching on both FIDAB and FIDBE are still kept.
            bills = from dbbill in allrecords
                    join dbBE in entities.TBusinessEntity
                    on new { k1 = dbbill.FIDAB, k2 = dbbill.FIDBE }
                    equals new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE } into dbbillGroup
                    select new { dbBill = dbbill, dbBE = dbbillGroup.FirstOrDefault() }
                    into c
                    select new Bill
                    {
                        // NoBill comes from FDeliveryNO, so the No filters, the sort and the
                        // paging all use the delivery number.
                        NoBill = c.dbBill.FDeliveryNO,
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

            // Count runs as its own query before the page is fetched. Total is the ceiling of
            // Records over RowNum, so 45 records with RowNum 20 gives 2.25, rounded up to 3 pages.
            newQuerykey.Records = bills.Count();
            newQuerykey.Total = (int)Math.Ceiling((double)newQuerykey.Records / (double)newQuerykey.RowNum);

            // Page is 1-based, so page 3 with RowNum 20 skips 40 rows. LINQ to Entities needs the
            // OrderBy before Skip.
            return bills.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }

        /// <summary>
        /// Calls the stored procedure Entities.CalcCost for one IDAB over a separate connection
        /// built from the named connection string.
        /// </summary>
        private void SetCost(long IDAB)
        {
            using (EntityConnection conn = new EntityConnection("name=Entities"))
            {
                conn.Open();
                try
                {
                    using (EntityCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "Entities.CalcCost";
                        cmd.CommandType = CommandType.StoredProcedure;

                        EntityParameter paraIDAB = new EntityParameter();
                        // The procedure gets the IDAB as its string text in parameter pIDAB.
                        paraIDAB.Value = IDAB.ToString();
                        paraIDAB.ParameterName = "pIDAB";
                        cmd.Parameters.Add(paraIDAB);                       

                        // The empty loop reads through every result row and discards them, so the
                        // procedure's output is consumed before the reader is disposed.
                        using (EntityDataReader dbReader = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
                        {
                            while (dbReader.Read())
                            { }
                        }
                    }
                }
                catch (EntityException ex)
                {
                    // An EntityException is rethrown as a plain Exception whose message holds the
                    // full text of the original. Other exception types pass through unchanged.
                    throw new Exception(ex.ToString());
                }
                // This line is reached only on success, but the using block disposes the
                // connection on either path.
                conn.Close();
            }
        }

        /// <summary>
        /// get list of location which belong to a bill and all bill's condition starting from querykey.page 
        /// and showing rows of querykey.rowNum return to newQuerykey.
        /// </summary>
        public IQueryable<Bill> GetBillLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            // Follows the same steps as GetBillListDN but over TBillLocation, with no bill-type,
            // FIsBalance or FIDBE conditions. The number filters work on FBillNo.
            newQuerykey = querykey;

            IQueryable<TBillLocation> allrecords = entities.TBillLocation.Where(c => c.FIDAB == querykey.IDAB);
            if (querykey.StartDate != DateTime.MinValue)
                allrecords = from c in allrecords
                             where c.FDate >= querykey.StartDate
                             select c;
            if (querykey.EndDate != DateTime.MaxValue)
                allrecords = from c in allrecords
                             where c.FDate <= querykey.EndDate
                             select c;
            if (!string.IsNullOrEmpty(querykey.NoFrom))
                allrecords = from c in allrecords
                             where c.FBillNo.CompareTo(querykey.NoFrom) >= 0
                             select c;
            if (!string.IsNullOrEmpty(querykey.NoTo))
                allrecords = from c in allrecords
                             where c.FBillNo.CompareTo(querykey.NoTo) <= 0
                             select c;
            if (!string.IsNullOrEmpty(querykey.No))
                allrecords = from c in allrecords
                             where c.FBillNo.Contains(querykey.No)
                             select c;

            // Only NoBill, Date and IDBill are filled, and IDBill holds FIDBillLocation.
            IQueryable<Bill> records = from c in allrecords
                                       select new Bill
                                       {
                                           NoBill = c.FBillNo,
                                           Date = c.FDate,
                                           IDBill = c.FIDBillLocation
                                       };
            // Uses the same count and page arithmetic as GetBillListDN, with the same 1-based page
            // and inclusive filters.
            newQuerykey.Records = records.Count();
            newQuerykey.Total = (int)Math.Ceiling((double)newQuerykey.Records / (double)newQuerykey.RowNum);

            return records.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }
    }
}
