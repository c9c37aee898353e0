/*
 * Builds paged, filtered lists of bill headers from four tables and checks whether an inventory
 * item has a purchase-type consign entry. Each list method applies the same filters to its own
 * table, projects rows into Bill objects, writes the full match count and page count onto
 * newQuerykey, and returns one page. All methods read through the single entities context held by
 * the repository instance, so returned queries run against that context when enumerated.
 */
using System;
using System.Linq;

using Zero.Core.Model;
using Zero.Core.Repositories;
using System.Data.Entity.Core.Objects.DataClasses;

using System.Transactions;
using Zero.Core.Infrastructure;
namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        /// <summary>
        /// One context per repository instance, shared by every method here; queries returned below
        /// stay bound to it until they are enumerated.
        /// </summary>
        private Entities entities = new Entities();
        #region IBillRepository について載っています

        #region 預入明細 add

        /// <summary>
        /// Reads TConsignLocation; the four list methods differ only in source table and in which
        /// ID column fills IDBill.
        /// </summary>
        public IQueryable<Bill> GetBillConLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            // newQuerykey starts from the caller's key and gets Records and Total filled in below.
            newQuerykey = querykey;

            // Rows are always limited to the key's IDAB; the other filters are optional and
            // combine with AND.
            var tbl = entities.TConsignLocation.Where(c => c.FIDAB == querykey.IDAB);
            // DateTime.MinValue and MaxValue mean that side of the date range is open, so no
            // filter is added.
            if (querykey.StartDate != DateTime.MinValue) tbl = tbl.Where(c => c.FDate >= querykey.StartDate);
            if (querykey.EndDate != DateTime.MaxValue) tbl = tbl.Where(c => c.FDate <= querykey.EndDate);
            // Bill numbers are compared as text, so "10" falls before "9" in a NoFrom/NoTo range.
            if (!string.IsNullOrEmpty(querykey.NoFrom)) tbl = tbl.Where(c => c.FBillNo.CompareTo(querykey.NoFrom) >= 0);
            if (!string.IsNullOrEmpty(querykey.NoTo)) tbl = tbl.Where(c => c.FBillNo.CompareTo(querykey.NoTo) <= 0);
            // No is a substring match, applied on top of any range.
            if (!string.IsNullOrEmpty(querykey.No)) tbl = tbl.Where(c => c.FBillNo.Contains(querykey.No));

            var query = tbl.Select(c => new Bill
            {
                NoBill = c.FBillNo,
                Date = c.FDate,
                IDBill = c.FIDBillLocation
            });

            // Counted before paging, so Records is every filtered row, not just this page.
            newQuerykey.Records = query.Count();
            // Rounds up so a partial last page counts: 45 records with RowNum 20 give 2.25, so
            // Total is 3; expects RowNum above zero.
            newQuerykey.Total = (int)Math.Ceiling((double)newQuerykey.Records / (double)newQuerykey.RowNum);

            // Sorting by bill number gives Skip/Take a stable order; Page is 1-based, so Page 3
            // with RowNum 20 skips 40 rows and takes the next 20.
            return query.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }
        #endregion

        #region 格納明細 add

        /// <summary>
        /// Same filters, paging and counts as the consign location list, but over TBillCategory
        /// with FIDBillCategory as IDBill.
        /// </summary>
        public IQueryable<Bill> GetBillCategoryList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            newQuerykey = querykey;

            var tbl = entities.TBillCategory.Where(c => c.FIDAB == querykey.IDAB);
            if (querykey.StartDate != DateTime.MinValue) tbl = tbl.Where(c => c.FDate >= querykey.StartDate);
            if (querykey.EndDate != DateTime.MaxValue) tbl = tbl.Where(c => c.FDate <= querykey.EndDate);
            if (!string.IsNullOrEmpty(querykey.NoFrom)) tbl = tbl.Where(c => c.FBillNo.CompareTo(querykey.NoFrom) >= 0);
            if (!string.IsNullOrEmpty(querykey.NoTo)) tbl = tbl.Where(c => c.FBillNo.CompareTo(querykey.NoTo) <= 0);
            if (!string.IsNullOrEmpty(querykey.No)) tbl = tbl.Where(c => c.FBillNo.Contains(querykey.No));

            var query = tbl.Select(c => new Bill
            {
                NoBill = c.FBillNo,
                Date = c.FDate,
                IDBill = c.FIDBillCategory
            });

            newQuerykey.Records = query.Count();
            newQuerykey.Total = (int)Math.Ceiling((double)newQuerykey.Records / (double)newQuerykey.RowNum);

            return query.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }
        #endregion

        #region 色変更明細 add

        /// <summary>
        /// Same pattern over TBillColor, using FIDBillColor as IDBill.
        /// </summary>
        public IQueryable<Bill> GetBillColorList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            newQuerykey = querykey;

            var tbl = entities.TBillColor.Where(c => c.FIDAB == querykey.IDAB);
            if (querykey.StartDate != DateTime.MinValue) tbl = tbl.Where(c => c.FDate >= querykey.StartDate);
            if (querykey.EndDate != DateTime.MaxValue) tbl = tbl.Where(c => c.FDate <= querykey.EndDate);
            if (!string.IsNullOrEmpty(querykey.NoFrom)) tbl = tbl.Where(c => c.FBillNo.CompareTo(querykey.NoFrom) >= 0);
            if (!string.IsNullOrEmpty(querykey.NoTo)) tbl = tbl.Where(c => c.FBillNo.CompareTo(querykey.NoTo) <= 0);
            if (!string.IsNullOrEmpty(querykey.No)) tbl = tbl.Where(c => c.FBillNo.Contains(querykey.No));

            var query = tbl.Select(c => new Bill
            {
                NoBill = c.FBillNo,
                Date = c.FDate,
                IDBill = c.FIDBillColor
            });

            newQuerykey.Records = query.Count();
            newQuerykey.Total = (int)Math.Ceiling((double)newQuerykey.Records / (double)newQuerykey.RowNum);
            return query.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }
        #endregion

        #region サイズ変更明細 add

        /// <summary>
        /// Same pattern over TBillSize, using FIDBillSize as IDBill.
        /// </summary>
        public IQueryable<Bill> GetBillSizeList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            newQuerykey = querykey;

            var tbl = entities.TBillSize.Where(c => c.FIDAB == querykey.IDAB);
            if (querykey.StartDate != DateTime.MinValue) tbl = tbl.Where(c => c.FDate >= querykey.StartDate);
            if (querykey.EndDate != DateTime.MaxValue) tbl = tbl.Where(c => c.FDate <= querykey.EndDate);
            if (!string.IsNullOrEmpty(querykey.NoFrom)) tbl = tbl.Where(c => c.FBillNo.CompareTo(querykey.NoFrom) >= 0);
            if (!string.IsNullOrEmpty(querykey.NoTo)) tbl = tbl.Where(c => c.FBillNo.CompareTo(querykey.NoTo) <= 0);
            if (!string.IsNullOrEmpty(querykey.No)) tbl = tbl.Where(c => c.FBillNo.Contains(querykey.No));

            var query = tbl.Select(c => new Bill
            {
                NoBill = c.FBillNo,
                Date = c.FDate,
                IDBill = c.FIDBillSize
            });

            newQuerykey.Records = query.Count();
            newQuerykey.Total = (int)Math.Ceiling((double)newQuerykey.Records / (double)newQuerykey.RowNum);

            return query.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }
        #endregion

        /// <summary>
        /// Returns true when at least one consign entry row exists for this IDAB and inventory ID
        /// with bill type Purchase; otherwise false.
        /// </summary>
        public bool CheckConIn(long IDAB, long invid)
        {
            // Only existence matters; FirstOrDefault yields null when nothing matches, which leads
            // to false.
            var con = entities.TConsignEntryInv.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDInv == invid && c.FBillType == BusinessType.Purchase);
            if (con != null)
            {
                return true;
            }
            return false;
        }


        #endregion

    }
}
