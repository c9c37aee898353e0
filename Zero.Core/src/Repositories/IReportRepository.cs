/*
 * Declares the data-access contract behind the reporting queries. Results come back as typed entry
 * lists, single report objects, a decimal, strings or untyped DataTables. Most members are scoped
 * by a long IDAB argument, and their filters are paired from/to values for dates, numbers and
 * groups. IReportService declares the same signatures, so an implementation of that service can
 * pass each call straight through to this interface.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Zero.Core.Model;
using System.Transactions;

namespace Zero.Core.Repositories
{
    public interface IReportRepository
    {
        List<ReportAccount> GetBL(long IDAB, DateTime date);

        List<ReportAccount> GetPL(long IDAB, DateTime dateFrom, DateTime dateTo);

        List<GLAccountEntry> GetGL(long IDAB, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo);

        /// <summary>
        /// Returns one aggregated decimal for the whole startDate to endDate span instead of rows
        /// per account.
        /// </summary>
        decimal GetRetainedEarnings(long IDAB, DateTime startDate, DateTime endDate);

        List<BEReportEntry> GetBEReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom,
                                       string noTo, string groupFrom, string groupTo);

        /// <summary>
        /// Takes only an end date rather than a range, and adds a long IDEmp filter beside the
        /// number and group ranges.
        /// </summary>
        List<AgingReportEntry> GetAgingReport(long IDAB, string type, DateTime dateTo, string noFrom, string noTo, long IDEmp,
            string groupFrom, string groupTo);

        List<BEInvReportEntry> GetBEInvReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string groupFrom, string groupTo);

        List<BEInvReportEntry> GetProductsReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo);

        List<FlowReportEntry> GetFlowReport(long IDAB, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string category, string location);

        List<FlowReportEntry> GetConsignmentReport(long IDAB, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string category, string location);

        GRNGDNEntry GetGRNGDN(long IDAB, long entryID);

        List<StocktakeReportEntry> GetStocktakeReport(long IDAB, DateTime dateTo, string noFrom, string noTo, string category, string location);

        List<MovementReportEntry> GetMovementReport(long IDAB,string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo,
                                         string groupFrom, string groupTo);

        /// <summary>
        /// Carries two separate number ranges, one prefixed BE and one prefixed Inv, on top of the
        /// date and group ranges.
        /// </summary>
        List<OSOrderEntry> GetOSReport(long IDAB, string type,  DateTime dateFrom, DateTime dateTo, string noBEFrom, string noBETo, string noInvFrom, string noInvTo, string groupFrom, string groupTo);

        PPLReport GetPPL(long idab, long projectID,DateTime dateFrom, DateTime dateTo);

        DataTable getProject(long idab);

        /// <summary>
        /// Returns an untyped DataTable, so this contract does not fix its columns; the overload at
        /// the end takes a voucher number string instead of dates.
        /// </summary>
        DataTable GetTS(long idab, DateTime dateFrom, DateTime date);
        Voucher GetVoucherById(long IDAB, long id);

        Voucher GetVoucherByIdAll(long IDAB, long id);

        IMReport GetIMR(long IDAB, DateTime dateFrom, DateTime dateTo, string invFrom, string invTo, string category, string location);

        /// <summary>
        /// The numbers argument is one string and comes before idab, the reverse of the argument
        /// order used elsewhere here.
        /// </summary>
        DataTable getSalesReturn(string numbers, long idab);

        DataTable getPurchasesReturn(string numbers, long idab);

        /// <summary>
        /// These three take the bill identifier as a string and have no IDAB argument.
        /// </summary>
        decimal getRealRate(string idbill);
        string getBillType(string idbill);
        string getRealCurrency(string idbill);

        List<MonthlyReportEntry> GetMonthlyReport(long IDAB, DateTime dateTo, long IDBE,int overDays);


        DataTable GetTS(long idab, string voucherNO);
    }
}
