/*
 * Lists the open invoices of one customer (IDBE) in one account book (IDAB) dated up to a cutoff,
 * optionally only those overdue by at least a given number of days. The query is built in stages:
 * invoices are group-joined to the account entries that settle them (entry FIDSettle equals
 * invoice FIDBill), then group-joined to employees to find the salesman. Each joined row is then
 * checked in a loop that sums its receivable and tax-payable entries and decides whether it is
 * still outstanding. The kept rows become MonthlyReportEntry objects sorted by date and bill ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository: IReportRepository
    {
        /// <summary>
        /// overDays of 0 turns off the overdue filter; any other value keeps only invoices at least
        /// that many days past their credit term.
        /// </summary>
        public List<MonthlyReportEntry> GetMonthlyReport(long IDAB, DateTime dateTo, long IDBE, int overDays)
        {
            List<MonthlyReportEntry> list = new List<MonthlyReportEntry>();
            var nonature = AccountNature.AccountsReceivable;
            var nonature2 = AccountNature.TaxPayable;

            // Only the day arithmetic uses this time-free date; the query filters compare against
            // dateTo with its time part.
            DateTime dtTo = dateTo.Date;

            #region 筛选方法

            var dbBill = from c in entities.TBill
                         where c.FIDAB == IDAB
                               && c.FIDBE == IDBE
                               && c.FBillType == BusinessType.Invoice
                               && c.FDate <= dateTo
                         orderby c.FDate
                         select c;

            var dbAccountEntry = from c in entities.TBillEntryAccount
                                 where c.FIDAB == IDAB
                                       && c.FDate <= dateTo
                                 select c;

            // As a group join, this keeps invoices that have no account entries; their payEntries
            // is empty, so both sums below come out as 0.
            var dbInvEnt = from dbInv in dbBill
                           join dbEntry in dbAccountEntry
                           on new { dbInv.FIDAB, dbInv.FIDBill }
                           equals new { dbEntry.FIDAB, FIDBill = dbEntry.FIDSettle } into dbAccountGroup
                           select new
                           {
                               FIDAB = dbInv.FIDAB,
                               FIDBill = dbInv.FIDBill,
                               FNoBill = dbInv.FNoBill,
                               FCur = dbInv.FCur,
                               FRate = dbInv.FRate,
                               FDate = dbInv.FDate,
                               FDesc = dbInv.FDesc,
                               FAmount = dbInv.FAmount,
                               FCurAmount = dbInv.FCurAmount,
                               FTaxAmount = dbInv.FTaxAmount,
                               FSettleAmount = dbInv.FSettleAmount,
                               FPayAmount = dbInv.FPayAmount,
                               FBillType = dbInv.FBillType,
                               payEntries = dbAccountGroup,
                               FIDBE = dbInv.FIDBE,
                               FIsBalance = dbInv.FIsBalance,
                               FCreditTerm = dbInv.FCreditTerm,
                               FIDEmp = dbInv.FIDEmp,
                               FBEOrderNO = dbInv.FBEOrderNO,
                               FDeliveryNO = dbInv.FDeliveryNO
                           };

            var dbEmployees = from c in entities.TEmployee
                              where c.FIDAB == IDAB
                              select c;

            // FirstOrDefault on the employee group yields null when the invoice's FIDEmp matches
            // no employee, which the loop checks before reading the name.
            var dbBalance = from a in dbInvEnt
                            join b in dbEmployees
                            on new { a.FIDAB, a.FIDEmp }
                            equals new { b.FIDAB, b.FIDEmp } into dbEmp
                            select new
                            {
                                FIDAB = a.FIDAB,
                                FIDBill = a.FIDBill,
                                FNoBill = a.FNoBill,
                                FCur = a.FCur,
                                FRate = a.FRate,
                                FDate = a.FDate,
                                FDesc = a.FDesc,
                                FAmount = a.FAmount,
                                FCurAmount = a.FCurAmount,
                                FTaxAmount = a.FTaxAmount,
                                FSettleAmount = a.FSettleAmount,
                                FPayAmount = a.FPayAmount,
                                FBillType = a.FBillType,
                                payEntries = a.payEntries,
                                FIDBE = a.FIDBE,
                                FIsBalance = a.FIsBalance,
                                FCreditTerm = a.FCreditTerm,
                                FIDEmp = a.FIDEmp,
                                FBEOrderNO = a.FBEOrderNO,
                                FDeliveryNO = a.FDeliveryNO,
                                Emp = dbEmp.FirstOrDefault()
                            };

            #endregion

            if (dbBalance.Count() > 0)
            {
                string Salesman = "";
                foreach (var by in dbBalance)
                {

                    decimal PayAmount = 0;
                    decimal TaxPayAmount = 0;
                    // Reset for each invoice so a name from an earlier row is not reused when this
                    // row has no employee.
                    Salesman = "";
                    // PayAmount sums the entries of receivable nature and TaxPayAmount sums the
                    // tax-payable ones, both in FCurAmount.
                    PayAmount = by.payEntries.Where(c => c.FNoNature == nonature).Sum(c => c.FCurAmount);
                    TaxPayAmount = by.payEntries.Where(c => c.FNoNature == nonature2).Sum(c => c.FCurAmount);
                    // Kept when something remains unpaid, or when nothing remains but tax was
                    // paid. Example: 1000 + 100 tax - 0 settled - 1100 paid = 0, so it is kept
                    // only if TaxPayAmount is not 0. For the overdue test, an invoice dated Jan 1
                    // with a credit term of 30 falls due Jan 31. With a cutoff of Mar 1 in a
                    // non-leap year that is 29 days, so overDays 29 keeps it and 30 drops it.
                    if ((by.FCurAmount + by.FTaxAmount - by.FSettleAmount - PayAmount != 0 || (by.FCurAmount + by.FTaxAmount - by.FSettleAmount - PayAmount == 0 && TaxPayAmount != 0))
                        && (overDays == 0 || dtTo.Subtract(by.FDate.AddDays(by.FCreditTerm)).Days >= overDays))
                    {
                        if (by.Emp != null)
                        {
                            Salesman = by.Emp.FName;
                        }
                        // Amount deducts tax payments and settlements but not receivable payments,
                        // which go into PayAmount instead. Example: 1000 + 100 - 100 - 0 gives
                        // 1000, with PayAmount shown beside it.
                        list.Add(new MonthlyReportEntry()
                        {
                            Amount = by.FCurAmount + by.FTaxAmount - TaxPayAmount - by.FSettleAmount,
                            PayAmount = PayAmount,
                            BEID = by.FIDBE,
                            BillID = by.FIDBill,
                            BillNO = by.FNoBill,
                            Date = by.FDate,
                            Credit = by.FCreditTerm,
                            Desc = by.FDesc,
                            CustomerPONO = by.FBEOrderNO,
                            DeliveryNoteNO = by.FDeliveryNO,
                            IsBalance=by.FIsBalance,
                            Salesman = Salesman
                        });
                    }
                }

            }

            // The final order is set here, by date and then by bill ID, so invoices with the same
            // date come out in a fixed order.
            List<MonthlyReportEntry> rtn = list.OrderBy(c => c.Date).ThenBy(c => c.BillID).ToList();
            return rtn;
        }
    }
}
