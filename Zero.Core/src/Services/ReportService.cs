using System;
using System.Collections.Generic;
using System.Data;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class ReportService : IReportService
    {
        private readonly IReportRepository repository;

        public ReportService(IReportRepository repository)
        {
            this.repository = repository;
        }

        public List<ReportAccount> GetBL(long IDAB, DateTime date)
        {
            return repository.GetBL(IDAB, date);
        }

        public List<ReportAccount> GetPL(long IDAB, DateTime dateFrom, DateTime dateTo)
        {
            return repository.GetPL(IDAB, dateFrom, dateTo);
        }

        public List<GLAccountEntry> GetGL(long IDAB, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo)
        {
            return repository.GetGL(IDAB, dateFrom, dateTo, noFrom, noTo);
        }

        public decimal GetRetainedEarnings(long IDAB, DateTime startDate, DateTime endDate)
        {
            return repository.GetRetainedEarnings(IDAB, startDate, endDate);
        }

        public List<BEReportEntry> GetBEReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string groupFrom, string groupTo)
        {
            return repository.GetBEReport(IDAB, type, dateFrom, dateTo, noFrom, noTo, groupFrom, groupTo);
        }

        public List<AgingReportEntry> GetAgingReport(long IDAB, string type, DateTime dateTo, string noFrom, string noTo, long IDEmp, string groupFrom, string groupTo)
        {
            return repository.GetAgingReport(IDAB, type, dateTo, noFrom, noTo, IDEmp, groupFrom, groupTo);
        }

        public List<BEInvReportEntry> GetBEInvReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string groupFrom, string groupTo)
        {
            return repository.GetBEInvReport(IDAB, type, dateFrom, dateTo, noFrom, noTo, groupFrom, groupTo);
        }

        public List<BEInvReportEntry> GetProductsReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo)
        {
            return repository.GetProductsReport(IDAB, type, dateFrom, dateTo, noFrom, noTo);
        }

        public List<FlowReportEntry> GetFlowReport(long IDAB, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string category, string location)
        {
            return repository.GetFlowReport(IDAB, dateFrom, dateTo, noFrom, noTo, category, location);
        }

        public List<FlowReportEntry> GetConsignmentReport(long IDAB, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string category, string location)
        {
            return repository.GetConsignmentReport(IDAB, dateFrom, dateTo, noFrom, noTo, category, location);
        }

        public GRNGDNEntry GetGRNGDN(long IDAB, long entryID)
        {
            return repository.GetGRNGDN(IDAB, entryID);
        }

        public List<StocktakeReportEntry> GetStocktakeReport(long IDAB, DateTime dateTo, string noFrom, string noTo, string category, string location)
        {
            return repository.GetStocktakeReport(IDAB, dateTo, noFrom, noTo, category, location);
        }

        public List<MovementReportEntry> GetMovementReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noFrom, string noTo, string groupFrom, string groupTo)
        {
            return repository.GetMovementReport(IDAB, type, dateFrom, dateTo, noFrom, noTo, groupFrom, groupTo);
        }

        public List<OSOrderEntry> GetOSReport(long IDAB, string type, DateTime dateFrom, DateTime dateTo, string noBEFrom, string noBETo, string noInvFrom, string noInvTo, string groupFrom, string groupTo)
        {
            return repository.GetOSReport(IDAB, type, dateFrom, dateTo, noBEFrom, noBETo, noInvFrom, noInvTo, groupFrom, groupTo);
        }

        public PPLReport GetPPL(long idab, long projectID, DateTime dateFrom, DateTime dateTo)
        {
            return repository.GetPPL(idab, projectID, dateFrom, dateTo);
        }

        public DataTable getProject(long idab)
        {
            return repository.getProject(idab);
        }

        public DataTable GetTS(long idab, DateTime dateFrom, DateTime date)
        {
            return repository.GetTS(idab, dateFrom, date);
        }

        public Voucher GetVoucherById(long IDAB, long id)
        {
            return repository.GetVoucherById(IDAB, id);
        }

        public IMReport GetIMR(long IDAB, DateTime dateFrom, DateTime dateTo,string invFrom, string invTo, string category, string location)
        {
            return repository.GetIMR(IDAB, dateFrom, dateTo, invFrom, invTo, category, location);
        }

        public DataTable getSalesReturn(string numbers, long idab)
        {
            return repository.getSalesReturn(numbers, idab);
        }

        public DataTable getPurchasesReturn(string numbers, long idab)
        {
            return repository.getPurchasesReturn(numbers, idab);
        }

        public decimal getRealRate(string idbill)
        {
            return repository.getRealRate(idbill);
        }

        public string getBillType(string idbill)
        {
            return repository.getBillType(idbill);
        }

        public string getRealCurrency(string idbill)
        {
            return repository.getRealCurrency(idbill);
        }

        public List<MonthlyReportEntry> GetMonthlyReport(long IDAB, DateTime dateTo, long IDBE, int overDays)
        {
            return repository.GetMonthlyReport(IDAB, dateTo, IDBE, overDays);
        }

        public Voucher GetVoucherByIdAll(long IDAB, long id)
        {
            return repository.GetVoucherByIdAll(IDAB, id);
        }

        public DataTable GetTS(long idab, string voucherNO)
        {
            return repository.GetTS(idab, voucherNO);
        }
    }
}
