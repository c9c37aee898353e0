/*
 * Builds the business-entity balance report for one account book as a single composed query over
 * the shared entities context. It starts from the book's common entries of the requested bill type
 * within the date range. It then attaches, by key lookups, the bill head (business entity, tax
 * rate, share of the bill), the account name and number, the entity's name, number and group, and
 * the group's number from the account level table. Rows without a business entity are dropped,
 * optional number and group ranges are applied, and the rows are sorted. Nothing runs until the
 * final ToList, so every step before it only extends the query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Repositories;
using System.Data.SqlClient;

namespace Zero.DatabaseProvider
{
    public partial class ReportRepository : IReportRepository
    {
        //获取往来单位余额统计表
        public List<BEReportEntry> GetBEReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string groupFrom, string groupTo)
        {
            // Maps the bill type to the account level FType that the group lookup filters on:
            // Invoice gives -1, Purchase gives 1, and any other type gives 2.
            int beType = 0;
            if (type == Zero.Core.Infrastructure.BusinessType.Invoice)
            {
                beType = -1;
            }
            else if (type == Zero.Core.Infrastructure.BusinessType.Purchase)
            { 
                beType=1;
            }
            else
            {
                beType = 2;
            }

            // The bill type string is matched against FBillType directly, so the entries and the
            // group table are chosen by the same value.
            var entries = from c in entities.TBillEntryAccount where c.FIDAB == IDAB && c.FEntryType == (int)EntryType.Common && c.FBillType == type select c;

            // DateTime.MinValue and DateTime.MaxValue mean an open end, and both bounds are
            // inclusive.
            if (dateFrom != DateTime.MinValue)
            {
                entries = from c in entries where c.FDate >= dateFrom select c;
            }
            if (dateTo != DateTime.MaxValue)
            {
                entries = from c in entries where c.FDate <= dateTo select c;
            }

            // Each join ... into followed by FirstOrDefault acts as a left join: an entry with no
            // matching head is still kept, and its head fields come from an empty group. Percent
            // is the entry's share of the bill in currency amounts, for example 250 / 1000 = 0.25,
            // and it is 0 when the head total is 0 so the division is skipped. The name and number
            // strings are placeholders here and are filled by the later joins.
            var entries1 = from dbEntry in entries
                           join dbHead in (from c in entities.TBill
                                           where c.FIDAB == IDAB
                                           select c) on new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDBill } equals new { k1 = dbHead.FIDAB, k2 = dbHead.FIDBill } into dbHeads
                           select new
                           {
                               dbEntry.FIDAB,
                               dbEntry.FIDAcct,
                               dbEntry.FDate,
                               dbEntry.FNoBill,
                               dbEntry.FIDBill,
                               FIDBE = dbHeads.FirstOrDefault().FIDBE,
                               AccountName = "",
                               AccountNo = "",
                               BeName = "",
                               BeNo = "",
                               dbEntry.FAmount,
                               dbEntry.FCur,
                               dbEntry.FRate,
                               TaxRate = dbHeads.FirstOrDefault().FTaxRate,
                               Percent = (dbHeads.FirstOrDefault().FCurAmount == 0) ? 0 : (dbEntry.FCurAmount / dbHeads.FirstOrDefault().FCurAmount)
                           };

            // Looks up the account by book and account id to supply the account name and number.
            var entries2 = from dbEntry in entries1
                           join dbacct in (from c in entities.TAccount where c.FIDAB == IDAB select c) on new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDAcct } equals new { k1 = dbacct.FIDAB, k2 = dbacct.FIDAcct } into dbaccts
                           select new
                           {
                               dbEntry.FIDAB,
                               dbEntry.FIDAcct,
                               dbEntry.FDate,
                               dbEntry.FNoBill,
                               dbEntry.FIDBill,
                               FIDBE = dbEntry.FIDBE,
                               AccountName = dbaccts.FirstOrDefault().FName,
                               AccountNo = dbaccts.FirstOrDefault().FNO,
                               dbEntry.FAmount,
                               dbEntry.FCur,
                               dbEntry.FRate,
                               TaxRate = dbEntry.TaxRate,
                               Percent = dbEntry.Percent
                           };

            // Uses the business entity id taken from the bill head to fetch the entity's name,
            // number and group id.
            var entries3 = from dbEntry in entries2
                           join dbBE in (from c in entities.TBusinessEntity where c.FIDAB == IDAB select c) on new { k1 = dbEntry.FIDAB, k2 = dbEntry.FIDBE } equals new { k1 = dbBE.FIDAB, k2 = dbBE.FIDBE } into dbBEs
                           select new
                           {
                               dbEntry.FIDAB,
                               dbEntry.FIDAcct,
                               dbEntry.FDate,
                               dbEntry.FNoBill,
                               dbEntry.FIDBill,
                               FIDBE = dbEntry.FIDBE,
                               BeName = dbBEs.FirstOrDefault().FName,
                               BeNo = dbBEs.FirstOrDefault().FNO,
                               FBEIDGroup = dbBEs.FirstOrDefault().FIDGroup,
                               dbEntry.AccountName,
                               dbEntry.AccountNo,
                               dbEntry.FAmount,
                               dbEntry.FCur,
                               dbEntry.FRate,
                               dbEntry.TaxRate,
                               dbEntry.Percent
                           };

            // Takes the group number from the account level whose id equals the entity's group id
            // and whose FType equals beType. An entity whose group has another type gets no group
            // number.
            var entries4 = from dbEntry in entries3
                           join dbBE in (from c in entities.TAccountLevel where c.FIDAB == IDAB && c.FType == (int)beType select c) on new { k1 = dbEntry.FIDAB, k2 = dbEntry.FBEIDGroup } equals new { k1 = dbBE.FIDAB, k2 = dbBE.FIDAccountLevel } into dbBEs
                           select new BEReportEntry()
                           {
                               IDAB = dbEntry.FIDAB,
                               AcctID = dbEntry.FIDAcct,
                               Date = dbEntry.FDate,
                               BillNO = dbEntry.FNoBill,
                               BillID = dbEntry.FIDBill,
                               BEID = dbEntry.FIDBE,
                               BEName = dbEntry.BeName,
                               BENO = dbEntry.BeNo,
                               BENOGroup = dbBEs.FirstOrDefault().FNO,
                               AccountName = dbEntry.AccountName,
                               AccountNo = dbEntry.AccountNo,
                               Amount = dbEntry.FAmount,
                               Cur = dbEntry.FCur,
                               Rate = dbEntry.FRate,
                               TaxRate = dbEntry.TaxRate,
                               Percent = dbEntry.Percent
                           };

            // Keeps only rows whose bill head gives a positive entity id, so entries without an
            // entity never reach the range filters.
            entries4 = entries4.Where(c => c.BEID > 0);
            // An empty string or "All" leaves a bound open, and a null argument throws at Length.
            // Bounds are inclusive string comparisons, so "A10" falls between "A1" and "A9".
            if (noFrom.Length > 0 && noFrom != "All")
            {
                entries4 = from c in entries4 where c.BENO.CompareTo(noFrom) >= 0 select c;
            }

            if (noTo.Length > 0 && noTo != "All")
            {
                entries4 = from c in entries4 where c.BENO.CompareTo(noTo) <= 0 select c;
            }
            // The group range works the same way on the group number found at the account level
            // step.
            if (groupFrom.Length > 0 && groupFrom != "All")
            {
                entries4 = from c in entries4 where c.BENOGroup.CompareTo(groupFrom) >= 0 select c;
            }
            if (groupTo.Length > 0 && groupTo != "All")
            {
                entries4 = from c in entries4 where c.BENOGroup.CompareTo(groupTo) <= 0 select c;
            }

            // Rows are sorted by entity number, then date, then bill id, and ToList runs the whole
            // query once.
            return entries4.OrderBy(c => c.BENO).ThenBy(c => c.Date).ThenBy(c => c.BillID).ToList();
        }

    }
}
