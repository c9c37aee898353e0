/*
 * Builds the row list for a one-month income-and-expense report and its budget comparison.
 * Page_Load resolves services from the container, reads the account book id from session and the
 * year and month from the request, and works out that month's first and last day. It then passes
 * the report service's account results to GetPL, which turns them into display rows: a revenue
 * section, an expense section, and a closing net row, with each account paired with a budget
 * amount from TBudget. GetPL reads the IDAB, year and month fields, so it must run after Page_Load
 * has set them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Unity;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace QuadaVan.Report
{
    public class PL_P : BasePage
    {
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected Zero.WebHelper.ViewModels.ReportModel Model = new Zero.WebHelper.ViewModels.ReportModel();
        /// <summary>
        /// Set in Page_Load and read by GetPL's budget queries, so their values come from the
        /// current request.
        /// </summary>
        private long IDAB = 0;
        private int year = 0;
        private int month = 0;
        protected string imgFace = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            // The session account book id picks the company name and currency here, and in GetPL
            // it limits which budget rows are read.
            IDAB = commonInformation.GetSessionIDAB();
            Model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;

            // The second argument is the current year or month, passed to the helper as the value
            // to use when the parameter is not given.
            year = RequestHelper.GetInt("year", DateTime.Now.Year);
            month = RequestHelper.GetInt("month", DateTime.Now.Month);
            Model.DateFrom = new DateTime(year, month, 1);
            // Adding one month to day 1 and going back one day gives the month's last day,
            // whatever its length; for a 30-day month this gives day 30.
            Model.DateTo = new DateTime(year, month, 1).AddMonths(1).AddDays(-1);
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;

            // This call comes last because GetPL reads the year and month fields set above.
            Model.list = GetPL(reportService.GetPL(IDAB, Model.DateFrom, Model.DateTo));
        }
        private List<Zero.WebHelper.ViewModels.BLEntry> GetPL(List<ReportAccount> lists) {
            // totalBeginNoNature ends as the actual net: revenue subtotal minus expense subtotal.
            // totalBudget holds one section's budget sum. totalBudgetNet is the budget net across
            // both sections.
            decimal totalBeginNoNature = 0;
            decimal totalBudget = 0;
            decimal totalBudgetNet = 0;
            List<Zero.WebHelper.ViewModels.BLEntry> list = new List<Zero.WebHelper.ViewModels.BLEntry>();
            Zero.WebHelper.ViewModels.BLEntry entry = null;

            entry = new Zero.WebHelper.ViewModels.BLEntry();
            entry.Title = Resources.Report.SalaryIncome;
            entry.RowType = ReportRowType.Nature;
            list.Add(entry);

            Entities db = new Entities();
            // budgets is an IQueryable, so each Where and FirstOrDefault below runs its own query,
            // once or twice per account.
            IQueryable<TBudget> budgets = db.TBudget.Where(c => c.FIDAB == IDAB);

            if (lists.Where(c => c.NONature == AccountNature.Revenue).Count() > 0)
            {
                // Only Revenue accounts, ordered by account number.
                var leader = lists.Where(c => c.NONature == AccountNature.Revenue).OrderBy(c => c.NO);
                if (leader.Count() > 0)
                {
                    foreach (ReportAccount accountEntry in leader)
                    {
                        entry = new Zero.WebHelper.ViewModels.BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        // The title holds an HTML non-breaking space, so the view treats it as
                        // markup.
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;
                        entry.CurAmount1 = accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;

                        // A budget set for the exact report month wins. Otherwise the latest
                        // earlier month is used. For example, if month 3 is reported and budgets
                        // exist only for months 1 and 2 of that year, month 2's amount applies.
                        // With neither, the budget stays 0.
                        TBudget budget1 = budgets.Where(c => c.FIDAcct == accountEntry.IDAcct
                            && c.FYear == year
                            && c.FMonth == month
                            ).FirstOrDefault();
                        if (budget1 != null)
                        {
                            entry.CurAmount2 = budget1.FAmount;
                        }
                        else { 
                            TBudget budget2 = budgets.Where(c => c.FIDAcct == accountEntry.IDAcct
                                && (c.FYear < year || (c.FYear == year && c.FMonth < month))
                                ).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (budget2 != null)
                            {
                                entry.CurAmount2 = budget2.FAmount;
                            }
                        }
                        // A revenue budget adds to both the section sum and the net budget.
                        totalBudget += entry.CurAmount2;
                        totalBudgetNet += entry.CurAmount2;

                        list.Add(entry);
                    }
                    entry = new Zero.WebHelper.ViewModels.BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // The subtotal's actual amount is summed from the service results again, not
                    // from the rows built above.
                    entry.CurAmount1 = leader.Sum(c => c.CurAmount1);
                    totalBeginNoNature += entry.CurAmount1;
                    entry.CurAmount2 = totalBudget;
                    // For revenue, beating the budget counts as good: above budget shows happy,
                    // below shows unhappy, and equal shows normal.
                    if (entry.CurAmount1 > entry.CurAmount2)
                    {
                        entry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
                    }
                    else if (entry.CurAmount1 < entry.CurAmount2)
                    {
                        entry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
                    }
                    else
                    {
                        entry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
                    }
                    list.Add(entry);
                    list.Add(new Zero.WebHelper.ViewModels.BLEntry { RowType = ReportRowType.BlankRow });
                }
            }
            else
            {
                // When there are no revenue accounts, a zero placeholder total with the normal
                // face takes the place of the data rows and subtotal.
                list.Add(new Zero.WebHelper.ViewModels.BLEntry { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0, ImgFace = RequestHelper.GetPath() + "images/normal.png" });
                list.Add(new Zero.WebHelper.ViewModels.BLEntry { RowType = ReportRowType.BlankRow });
            }
            // This blank row is added in both branches, so the sections stay separated either way.
            list.Add(new Zero.WebHelper.ViewModels.BLEntry { RowType = ReportRowType.BlankRow });

            entry = new Zero.WebHelper.ViewModels.BLEntry();
            entry.Title = Resources.Report.PersonalExp;
            entry.RowType = ReportRowType.Nature;
            list.Add(entry);

            if (lists.Where(c => c.NONature == AccountNature.Expenses).Count() > 0)
            {
                var expenses = lists.Where(c => c.NONature == AccountNature.Expenses).OrderBy(c => c.NO);
                if (expenses.Count() > 0)
                {
                    // The reset keeps the expense subtotal to expense budgets only. totalBudgetNet
                    // is not reset and keeps the revenue budgets.
                    totalBudget = 0;

                    foreach (ReportAccount accountEntry in expenses)
                    {
                        entry = new Zero.WebHelper.ViewModels.BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;
                        // The service value is negated for display; for example, -250 from the
                        // service shows as 250.
                        entry.CurAmount1 = -accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;

                        TBudget budget1 = budgets.Where(c => c.FIDAcct == accountEntry.IDAcct
                            && c.FYear == year
                            && c.FMonth == month
                            ).FirstOrDefault();
                        if (budget1 != null)
                        {
                            entry.CurAmount2 = budget1.FAmount;
                        }
                        else
                        {
                            TBudget budget2 = budgets.Where(c => c.FIDAcct == accountEntry.IDAcct
                                && (c.FYear < year || (c.FYear == year && c.FMonth < month))
                                ).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (budget2 != null)
                            {
                                entry.CurAmount2 = budget2.FAmount;
                            }
                        }
                        totalBudget += entry.CurAmount2;
                        // Expense budgets reduce the net budget. For example, a revenue budget of
                        // 1200 and an expense budget of 800 leave 400.
                        totalBudgetNet -= entry.CurAmount2;

                        list.Add(entry);
                    }
                    entry = new Zero.WebHelper.ViewModels.BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // The subtotal is negated the same way as the rows. Subtracting it from the
                    // actual net gives revenue minus expenses; for example, 1000 revenue and 700
                    // expenses give 300.
                    entry.CurAmount1 = -expenses.Sum(c => c.CurAmount1);
                    totalBeginNoNature -= entry.CurAmount1;
                    entry.CurAmount2 = totalBudget;
                    // The faces are reversed here because spending above budget is bad: above
                    // budget shows unhappy, below shows happy.
                    if (entry.CurAmount1 > entry.CurAmount2)
                    {
                        entry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
                    }
                    else if (entry.CurAmount1 < entry.CurAmount2)
                    {
                        entry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
                    }
                    else
                    {
                        entry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
                    }
                    list.Add(entry);
                    list.Add(new Zero.WebHelper.ViewModels.BLEntry { RowType = ReportRowType.BlankRow });
                }
            }
            else
            {
                // This is the same zero placeholder as for revenue, used when there are no expense
                // accounts.
                list.Add(new Zero.WebHelper.ViewModels.BLEntry { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0, ImgFace = RequestHelper.GetPath() + "images/normal.png" });
                list.Add(new Zero.WebHelper.ViewModels.BLEntry { RowType = ReportRowType.BlankRow });
            }
            list.Add(new Zero.WebHelper.ViewModels.BLEntry { RowType = ReportRowType.BlankRow });

            entry = new Zero.WebHelper.ViewModels.BLEntry();
            entry.Title = Resources.Report.SavingsOverpaid;
            entry.RowType = ReportRowType.NatureTotal;
            // Actual net is compared with budget net using the revenue rule. With the examples
            // above, 300 against 400 gives the unhappy face.
            entry.CurAmount1 = totalBeginNoNature;
            entry.CurAmount2 = totalBudgetNet;
            if (entry.CurAmount1 > entry.CurAmount2)
            {
                entry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
            }
            else if (entry.CurAmount1 < entry.CurAmount2)
            {
                entry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
            }
            else
            {
                entry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
            }
            list.Add(entry);

            return list;
        }
    }
}
