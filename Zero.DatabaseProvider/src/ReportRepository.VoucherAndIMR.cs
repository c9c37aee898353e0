/*
 * Builds two report results from the accounting database, with every query scoped to the given
 * IDAB. GetVoucherByIdAll reads one bill through the class's entity context and attaches its
 * project and employee names. It then maps each of the bill's account entries, in a fixed order,
 * into the returned Voucher. GetIMR uses a SQL connection instead: it first turns the location,
 * category and inventory-range filters into rows, uses how many rows each lookup found to pick an
 * inventory query, and then loads the bill inventory entries for the date range. It returns all
 * four tables in an IMReport.
 */
using Zero.Core.Model;
using Zero.Core.Repositories;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {

        public Voucher GetVoucherByIdAll(long IDAB, long id)
        {
            Voucher voucher = null;

            // Each join into a group followed by FirstOrDefault works as a left outer join, so a
            // bill with no matching project or employee is kept with dbProj or dbEmp set to null.
            // The casts to long make the anonymous key types on both sides match, which the join
            // requires.
            var grp = from bill in entities.TBill
                        where bill.FIDAB == IDAB && bill.FIDBill == id
                        join proj in entities.TProject
                        on new { k1 = bill.FIDAB, k2 = (long)bill.FIDProj } equals new { k1 = proj.FIDAB, k2 = proj.FIDProj } into projGroup
                        select new { dbBill = bill, dbProj = projGroup.FirstOrDefault() } into billGroup
                    join emp in entities.TEmployee
                        on new { k1 = billGroup.dbBill.FIDAB, k2 = (long)billGroup.dbBill.FIDEmp } equals new { k1 = emp.FIDAB, k2 = emp.FIDEmp } into empGroup
                        select new { dbBill = billGroup.dbBill,dbProj= billGroup.dbProj, dbEmp = empGroup.FirstOrDefault() };

            // The group join keeps an entry even when no account matches; dbAccount is then an
            // empty group. Entries come back with the higher FDC value first, and entries with the
            // same FDC come in ascending FEntryID order.
            var entry = from q in entities.TBillEntryAccount
                            where q.FIDAB == IDAB && q.FIDBill == id
                            join acct in entities.TAccount
                                on new { k1 = q.FIDAB, k2 = q.FIDAcct } equals new { k1 = acct.FIDAB, k2 = acct.FIDAcct } into acctGroup
                            select new { dbEntry = q, dbAccount = acctGroup } into entryGroup
                            orderby entryGroup.dbEntry.FDC descending, entryGroup.dbEntry.FEntryID 
                            select entryGroup;

            // Both queries are deferred. The bill query runs here, and the entry query runs when
            // the foreach below starts enumerating it.
            var firstBill = grp.First();
            if (firstBill!=null)
            {
                // Entries starts as an empty list, so the loop below only appends to it.
                voucher = new Voucher();
                voucher.Entries = new List<BillEntryAccount>();
                voucher.IDBill = firstBill.dbBill.FIDBill;
                voucher.VoucherType = firstBill.dbBill.FBillType;
                voucher.IDAB = firstBill.dbBill.FIDAB;
                voucher.Rate = firstBill.dbBill.FRate;
                voucher.Cur = firstBill.dbBill.FCur;
                voucher.Desc = firstBill.dbBill.FDesc;
                voucher.NoVoucher = firstBill.dbBill.FNoBill;
                voucher.Date = firstBill.dbBill.FDate;
                // The employee and project names stay unset when the left join found no matching
                // row.
                if (firstBill.dbEmp != null)
                {
                    voucher.EmpName = firstBill.dbEmp.FName;
                }
                if (firstBill.dbProj!=null)
                {
                    voucher.ProjName = firstBill.dbProj.FName;
                }
                
            }
            // Each entry row produces one BillEntryAccount, added in the order set by the entry
            // query.
            foreach (var g in entry)
            {
                {
                    var entryModel = new BillEntryAccount();
                    var dbEntry = g.dbEntry;
                    var exist = voucher.Entries.Where(q => q.IDAB == dbEntry.FIDAB && q.IDBill == dbEntry.FIDBill && q.EntryID == dbEntry.FEntryID && q.IDAcct == dbEntry.FIDAcct);
                    
                    entryModel.Desc = dbEntry.FDesc;
                    entryModel.EntryID = dbEntry.FEntryID;
                    entryModel.IDAB = dbEntry.FIDAB;
                    entryModel.IDBillEntryAccount = dbEntry.FIDBillEntryAccount;
                    entryModel.IDBill = dbEntry.FIDBill;
                    entryModel.BillType = dbEntry.FBillType;
                    entryModel.NoBill = dbEntry.FNoBill;
                    entryModel.NoNature = dbEntry.FNoNature;
                    entryModel.IDAcct = dbEntry.FIDAcct;
                    entryModel.Date = dbEntry.FDate;
                    entryModel.Amount = dbEntry.FAmount;
                    entryModel.Cur = dbEntry.FCur;
                    entryModel.Rate = dbEntry.FRate;
                    entryModel.CurAmount = dbEntry.FCurAmount;
                    entryModel.DC = dbEntry.FDC;
                    entryModel.EntryType = dbEntry.FEntryType;
                    entryModel.RefNo = dbEntry.FRefNo;
                    entryModel.VoucherNo = dbEntry.FVoucherNo;
                    // AcctName is the account number, a space and the account name; for example
                    // FNO "1001" and FName "Cash" give "1001 Cash". It stays unset when no account
                    // matched.
                    if (g.dbAccount.FirstOrDefault()!=null)
                    {
                        entryModel.AcctName = g.dbAccount.FirstOrDefault().FNO + " " + g.dbAccount.FirstOrDefault().FName;
                    }
                 
                    voucher.Entries.Add(entryModel);
                }
            }
            return voucher;
        }

        public IMReport GetIMR(long IDAB, DateTime dateFrom, DateTime dateTo,string invFrom, string invTo, string category, string location)
        {
            // Passing "All" for any filter is treated as no filter: the value becomes an empty
            // string, which the branches below detect through IsNullOrEmpty or through the row
            // counts of the lookups.
            if (invFrom == "All")
            {
                invFrom = "";
            }
            if (invTo == "All")
            {
                invTo = "";
            }
            if (category == "All")
            {
                category = "";
            }
            if (location == "All")
            {
                location = "";
            }
            IMReport output = new IMReport();
            SqlConnection connection = new SqlConnection(sqlString);
            DataTable resultTable = new DataTable();
            // The parts are joined without zero padding, so month 3 and day 5 give "-3-5" rather
            // than "-03-05". These strings are placed inside quotes in the entry query further
            // down.
            string date1 = dateFrom.Year + "-" + dateFrom.Month+ "-" +dateFrom.Day;
            string date2 = dateTo.Year + "-" + dateTo.Month + "-" + dateTo.Day;
            SqlDataAdapter adapterLoc = new SqlDataAdapter();
            SqlDataAdapter adapterCat = new SqlDataAdapter();
            // With no location filter, every location row for IDAB is loaded. With a filter, only
            // rows whose name equals it exactly are loaded. Either way, the table is returned in
            // the output.
            if (string.IsNullOrEmpty(location))
            {
                adapterLoc = new SqlDataAdapter("select * from tlocation where fidab="+ IDAB +"", connection);
            }
            else
            {
                adapterLoc = new SqlDataAdapter("select * from tlocation where fidab=" + IDAB + " and fname =@location", connection);
                adapterLoc.SelectCommand.Parameters.AddWithValue("@location", location);
            }
            if (string.IsNullOrEmpty(category))
            {
                adapterCat = new SqlDataAdapter("select * from tcategory where fidab=" + IDAB + "", connection);
            }
            else
            {
                adapterCat = new SqlDataAdapter("select * from tcategory where fidab=" + IDAB + " and fname =@category", connection);
                adapterCat.SelectCommand.Parameters.AddWithValue("@category", category);
            }

            DataTable dtLocation = new DataTable();
            DataTable dtCategory = new DataTable();
            adapterLoc.Fill(dtLocation);
            adapterCat.Fill(dtCategory);

            DataTable dtInvFr = new DataTable();
            DataTable dtInvTo = new DataTable();
            // Each range bound is looked up by its FNO. An empty value, or one that matches
            // nothing, gives zero rows, which sends control to the branch without an id range.
            SqlDataAdapter adapterInvFr = new SqlDataAdapter("select * from tinventory where fidab="+IDAB+" and fno =@invFrom", connection);
            adapterInvFr.SelectCommand.Parameters.AddWithValue("@invFrom", invFrom ?? "");
            SqlDataAdapter adapterInvTo = new SqlDataAdapter("select * from tinventory where fidab=" + IDAB + " and fno =@invTo", connection);
            adapterInvTo.SelectCommand.Parameters.AddWithValue("@invTo", invTo ?? "");
            adapterInvFr.Fill(dtInvFr);
            adapterInvTo.Fill(dtInvTo);

            DataTable dtInventory = new DataTable();
            SqlDataAdapter adapterInventory = new SqlDataAdapter();
            // The id range is used only when each bound matched exactly one row. It covers the
            // FIDInv values of those rows, both ends included; for example, bounds with FIDInv 10
            // and 25 give "fidinv >= 10 and fidinv <= 25".
            if (dtInvFr.Rows.Count == 1 && dtInvTo.Rows.Count == 1)
            {
                string invIDFr = dtInvFr.Rows[0]["FIDInv"].ToString();
                string invIDTo = dtInvTo.Rows[0]["FIDInv"].ToString();
                // A location or category condition is added only when its lookup returned exactly
                // one row. A name that matched no rows, or a lookup that returned several rows,
                // adds no condition for that filter.
                if (dtLocation.Rows.Count == 1 && dtCategory.Rows.Count == 1)
                {
                    adapterInventory = new SqlDataAdapter("select * from tinventory where fidab=" + IDAB + " and fidinv >= " + invIDFr + " and fidinv <= " + invIDTo + " and fidlocation=" + dtLocation.Rows[0]["fidlocation"].ToString() + " and fidcategory="+dtCategory.Rows[0]["fidcategory"].ToString()+"", connection);
                }
                else if (dtLocation.Rows.Count == 1)
                {
                    adapterInventory = new SqlDataAdapter("select * from tinventory where fidab=" + IDAB + " and fidinv >= " + invIDFr + " and fidinv <= " + invIDTo + " and fidlocation=" + dtLocation.Rows[0]["fidlocation"].ToString() + "", connection);
                }
                else if (dtCategory.Rows.Count == 1)
                {
                    adapterInventory = new SqlDataAdapter("select * from tinventory where fidab=" + IDAB + " and fidinv >= " + invIDFr + " and fidinv <= " + invIDTo + " and fidcategory=" + dtCategory.Rows[0]["fidcategory"].ToString() + "", connection);
                }
                else
                {
                    adapterInventory = new SqlDataAdapter("select * from tinventory where fidab=" + IDAB + " and fidinv >= " + invIDFr + " and fidinv <= " + invIDTo + "", connection);
                }
                
            }
            else
            {
                // These four branches repeat the location and category combinations above, without
                // the inventory id range.
                if (dtLocation.Rows.Count == 1 && dtCategory.Rows.Count == 1)
                {
                    adapterInventory = new SqlDataAdapter("select * from tinventory where fidab=" + IDAB + " and fidlocation=" + dtLocation.Rows[0]["fidlocation"].ToString() + " and fidcategory=" + dtCategory.Rows[0]["fidcategory"].ToString() + "", connection);
                }
                else if (dtLocation.Rows.Count == 1)
                {
                    adapterInventory = new SqlDataAdapter("select * from tinventory where fidab=" + IDAB + " and fidlocation=" + dtLocation.Rows[0]["fidlocation"].ToString() + "", connection);
                }
                else if (dtCategory.Rows.Count == 1)
                {
                    adapterInventory = new SqlDataAdapter("select * from tinventory where fidab=" + IDAB + " and fidcategory=" + dtCategory.Rows[0]["fidcategory"].ToString() + "", connection);
                }
                else
                {
                    adapterInventory = new SqlDataAdapter("select * from tinventory where fidab=" + IDAB + "", connection);
                }
            }
            adapterInventory.Fill(dtInventory);

            DataTable dtEntryInv = new DataTable();
            SqlDataAdapter adapterEntryInv = new SqlDataAdapter();
            // Builds a comma-separated list of FIDInv values. The loop adds every row except the
            // last, each followed by a comma, and the last row is then added without one; for
            // example, ids 3, 7 and 9 give "3,7,9".
            string invIDs = "";
            if (dtInventory.Rows.Count > 0)
            {
                for (int i = 0; i < dtInventory.Rows.Count - 1; i++)
                {
                    invIDs = invIDs + dtInventory.Rows[i]["FIDInv"].ToString() + ",";
                }
                invIDs += dtInventory.Rows[dtInventory.Rows.Count - 1]["FIDInv"].ToString();
            }
            // Entry rows are chosen by IDAB and the two date strings, with both ends of the date
            // range included.
            if (!String.IsNullOrEmpty(invIDs))
            {
                adapterEntryInv = new SqlDataAdapter("select * from tbillentryinv where fidab=" + IDAB + " and fdate >= '" + date1 + "' and fdate <= '" + date2 + "'", connection);
            }
            else
            {
                adapterEntryInv = new SqlDataAdapter("select * from tbillentryinv where fidab="+IDAB+" and fdate >= '" + date1 + "' and fdate <= '" + date2 + "'", connection);
            }
            adapterEntryInv.Fill(dtEntryInv);

            // The filter lookups are returned as raw DataTables next to the inventory and entry
            // tables, so the caller sees which location and category rows were found.
            output.location = dtLocation;
            output.category = dtCategory;
            output.tBillEntryInv = dtEntryInv;
            output.inventory= dtInventory;
            
            

            return output;
        }
    }
}
