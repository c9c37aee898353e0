using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// 项目损益表 (PPLSearch 的结果页): projectID, DateFrom, DateTo; GetPPL 的分录按科目性质分组, 收入类取贷方为正, 成本费用类取借方为正
    /// </summary>
    public class PPL : BasePage
    {
        protected PPLReportModel Model = new PPLReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {

            long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
            Model.CompanyName = Helper.getContainer().Resolve<AccountBookService>().GetAccountBookByIDAB(IDAB).Name;
            Model.Cur = Helper.getContainer().Resolve<CurrencyService>().GetSystemCurrency(IDAB).Cur;
            Model.projectID = RequestHelper.GetLong("projectID", 0);
            Model.DateFrom = RequestHelper.GetDateTime("DateFrom", new DateTime(DateTime.Now.Year, 1, 1));
            Model.DateTo = RequestHelper.GetDateTime("DateTo", DateTime.Now.Date);

            PPLReport report = Helper.getContainer().Resolve<ReportService>().GetPPL(IDAB, Model.projectID, Model.DateFrom, Model.DateTo);
            Model.taProject = report.taProject;
            Model.revenue = Items(report, AccountNature.Revenue, -1);
            Model.salesReturn = Items(report, AccountNature.SalesReturn, 1);
            Model.otherIncome = Items(report, AccountNature.OtherIncome, -1);
            Model.COGS = Items(report, AccountNature.COGS, 1);
            Model.purchasesReturn = Items(report, AccountNature.PurchasesReturn, -1);
            Model.expenses = Items(report, AccountNature.Expenses, 1);
            Model.provisionForBadDebt = Items(report, AccountNature.ProvisionForBadDebt, 1);
            Model.otherExpenses = Items(report, AccountNature.OtherExpenses, 1);
            Model.sRevenue = Model.revenue.Sum(c => c.amount);
            Model.sSalesReturn = Model.salesReturn.Sum(c => c.amount);
            Model.sOtherIncome = Model.otherIncome.Sum(c => c.amount);
            Model.sCOGS = Model.COGS.Sum(c => c.amount);
            Model.sPurchasesReturn = Model.purchasesReturn.Sum(c => c.amount);
            Model.sExpenses = Model.expenses.Sum(c => c.amount);
            Model.sProvisionForBadDebt = Model.provisionForBadDebt.Sum(c => c.amount);
            Model.sOtherExpenses = Model.otherExpenses.Sum(c => c.amount);
        }

        // the project's lines on accounts of the nature, dc = the side that counts positive
        private static List<PPLItem> Items(PPLReport report, string nature, int dc)
        {
            var accounts = report.taNatue.Rows.Cast<DataRow>().Where(c => c["fnonature"].ToString() == nature).Select(c => c["fidacct"].ToString()).ToList();
            return report.taItem.Rows.Cast<DataRow>().Where(c => accounts.Contains(c["fidacct"].ToString())).Select(c => new PPLItem
            {
                billType = c["fbilltype"].ToString(),
                billID = Convert.ToInt64(c["fidbill"]),
                billNo = c["fnobill"].ToString(),
                date = Convert.ToDateTime(c["fdate"]).ToString("yyyy-MM-dd"),
                amount = Convert.ToDecimal(c["fcuramount"]) * Convert.ToInt32(c["fdc"]) * dc,
                foreAmount = Convert.ToDecimal(c["famount"]) * Convert.ToInt32(c["fdc"]) * dc,
                foreCode = c["fcur"].ToString(),
                foreRate = Convert.ToDecimal(c["frate"])
            }).ToList();
        }
    }
}
