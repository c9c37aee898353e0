/*
 * Builds a paged query of unsettled bills (FIsBalance 0) of one business type in one account book
 * (IDAB). Optional filters narrow it by date, bill number range and bill number substring.
 * Business-entity and account names are then attached by left joins. The total record and page
 * counts are written into newQuerykey before the page, ordered by bill number, is returned.
 */
using System;
using System.Linq;
using Zero.Core.Infrastructure;
using Zero.Core.Repositories;
using Zero.Core.Model;
namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        public IQueryable<Bill> GetBillList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            // Records and Total are set later through newQuerykey, which starts as the incoming
            // key.
            newQuerykey = querykey;
            var dbBillList = entities.TBill.Where(
                c => c.FIDAB == querykey.IDAB && c.FBillType == querykey.BusyType && c.FIsBalance == 0);
            // Only these three types are split on whether a business entity is linked: ShowBE
            // "yes" in any case keeps FIDBE > 0, any other value keeps FIDBE <= 0, so ShowBE must
            // not be null here.
            if (querykey.BusyType == BusinessType.Invoice || querykey.BusyType == BusinessType.Purchase
                || querykey.BusyType == BusinessType.Expenses)
            {
                if (querykey.ShowBE.ToLower() == "yes")
                {
                    dbBillList = dbBillList.Where(c => c.FIDBE > 0);
                }
                else
                {
                    dbBillList = dbBillList.Where(c => c.FIDBE <= 0);
                }
            }
            // DateTime.MinValue and DateTime.MaxValue mean no lower or upper date bound.
            if (querykey.StartDate != DateTime.MinValue)
            {
                dbBillList = dbBillList.Where(c => c.FDate >= querykey.StartDate);
            }
            if (querykey.EndDate != DateTime.MaxValue)
            {
                dbBillList = dbBillList.Where(c => c.FDate <= querykey.EndDate);
            }
            if (!string.IsNullOrEmpty(querykey.NoFrom))
            {
                // The number range uses string order, so "B10" falls before "B9" when the lengths
                // differ.
                dbBillList = dbBillList.Where(c => c.FNoBill.CompareTo(querykey.NoFrom) >= 0);
            }
            if (!string.IsNullOrEmpty(querykey.NoTo))
            {
                dbBillList = dbBillList.Where(c => c.FNoBill.CompareTo(querykey.NoTo) <= 0);
            }
            
            if (!string.IsNullOrEmpty(querykey.No))
            {
                dbBillList = dbBillList.Where(c => c.FNoBill.Contains(querykey.No));
            }
            // GroupJoin on the composite key with FirstOrDefault acts as a left outer join, so
            // bills without a matching entity are kept and get null BEName and BENO.
            var dblinkbillbe = dbBillList
                .GroupJoin(entities.TBusinessEntity.Where(c=> c.FIDAB == querykey.IDAB), 
                    bill => new {k1 = bill.FIDAB, k2 = bill.FIDBE}, 
                    be => new{k1 = be.FIDAB, k2 = be.FIDBE}, 
                    (dbbill, dbbillGroup) => new {dbBill = dbbill, dbBE = dbbillGroup.FirstOrDefault() })
                .Select(c => new {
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
                        SettleAmount = c.dbBill.FSettleAmount,
                        IDAcctBalance = c.dbBill.FIDAcctBalance
                    }
                );
            var dbacctinfo = entities.TAccount.Where(c => c.FIDAB == querykey.IDAB);
            // The same left-join pattern links each bill's IDAcctBalance to an account in the same
            // book, giving the balance account name and number.
            var dblinkaccount = dblinkbillbe
                .GroupJoin(dbacctinfo, 
                    bill => new {k1 = bill.IDAB, k2 = bill.IDAcctBalance},
                    acct => new {k1 = acct.FIDAB, k2 = acct.FIDAcct},
                    (dbbill, dbbillGroup) => new {dbBill = dbbill, dbBE = dbbillGroup.FirstOrDefault() })
                .Select(c => new Bill
                {
                    NoBill = c.dbBill.NoBill,
                    Date = c.dbBill.Date,
                    IDBill = c.dbBill.IDBill,
                    BEName = c.dbBill.BEName,
                    BENO = c.dbBill.BENO,
                    Cur = c.dbBill.Cur,
                    Rate = c.dbBill.Rate,
                    Amount = c.dbBill.Amount,
                    TaxAmount = c.dbBill.TaxAmount,
                    CurAmount = c.dbBill.CurAmount,
                    Desc = c.dbBill.Desc,
                    IDAB = c.dbBill.IDAB,
                    UserNo = c.dbBill.UserNo,
                    BalanceAcctName = c.dbBE.FName,
                    BalanceAcctProjNO = c.dbBE.FNO,
                    SettleAmount = c.dbBill.SettleAmount
                });
            // Count runs the full filtered query once before paging, and Total rounds up, so 45
            // records with RowNum 20 give 3 pages.
            newQuerykey.Records = dblinkaccount.Count();
            newQuerykey.Total = (int)Math.Ceiling((double)newQuerykey.Records / (double)newQuerykey.RowNum);
            // Page is 1-based, so page 2 with RowNum 20 skips 20 rows and takes 20, and ordering
            // by NoBill first keeps the pages consistent.
            return dblinkaccount.OrderBy(c => c.NoBill).Skip((querykey.Page - 1) * querykey.RowNum).Take(querykey.RowNum);
        }
    }
}
