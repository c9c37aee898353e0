/*
 * Builds a one-month profit-and-loss report that sets actual amounts beside budget amounts for the
 * account book held in the session. Page_Load resolves the services from the container and fills
 * IDAB, year and month. It sets the date range to the first and last day of the chosen month, then
 * passes the report service's account rows to GetPL. GetPL turns those rows into one flat list of
 * BLEntry rows: the revenue section, the expense section and a final savings row, with blank
 * spacer rows between them. It also fills the revenue and expense fields with the same data-row
 * objects it puts in the main list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Unity;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;

namespace QuadaVan.Report
{
    public partial class PLCD_P : BasePage
    {
        /// <summary>
        /// GetPL fills these two lists with the very BLEntry objects it adds to Model.list, so a
        /// change to an entry shows in both places.
        /// </summary>
        protected List<BLEntry> revenue = new List<BLEntry>();
        protected List<BLEntry> expense = new List<BLEntry>();

        protected string showType = "";
        protected ReportModel Model = new ReportModel();
        /// <summary>
        /// IDAB, year and month are set in Page_Load and read inside GetPL's budget queries, so
        /// GetPL has to run after they are assigned.
        /// </summary>
        private long IDAB = 0;
        private int year = 0;
        private int month = 0;
        protected string imgFace = "";

        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region  //注意：引用的页面上的变量，必须声明为protected
            showType = RequestHelper.GetString("showtype", "r");
            // Each service is resolved from the container as its concrete class and stored under
            // its interface type.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            #endregion

            // The account book found for this session IDAB supplies the company name for the
            // report header.
            IDAB = commonInformation.GetSessionIDAB();
            Model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;

            // Missing query values fall back to the current year and month; a month outside 1 to
            // 12 makes the DateTime constructor throw ArgumentOutOfRangeException.
            year = RequestHelper.GetInt("year", DateTime.Now.Year);
            month = RequestHelper.GetInt("month", DateTime.Now.Month);
            Model.DateFrom = new DateTime(year, month, 1);
            // The month's last day is the 1st of the next month minus one day; for month 2 of a
            // leap year that gives day 29.
            Model.DateTo = new DateTime(year, month, 1).AddMonths(1).AddDays(-1);

            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            Model.list = GetPL(reportService.GetPL(IDAB, Model.DateFrom, Model.DateTo));
        }

        /// <summary>
        /// Emits, in order: a header row, one data row per account, a subtotal and a blank row for
        /// revenue, then the same layout for expenses, then one savings row. Column 1 holds the
        /// actual amount and column 2 the budget amount.
        /// </summary>
        private List<BLEntry> GetPL(List<ReportAccount> lists)
        {
            // Running actual result: the revenue subtotal is added and the expense subtotal is
            // subtracted.
            decimal _Savings = 0;//本期结余
            List<BLEntry> list = new List<BLEntry>();

            BLEntry blEntry = null;
            ///////////////////////////////////
            //先显示分类概要
            ///////////////////////////////////
            blEntry = new BLEntry();
            blEntry.Title = Resources.Report.SalaryIncome;
            blEntry.RowType = ReportRowType.Nature;
            list.Add(blEntry);

            // datas is a deferred LINQ query, so every Count, Sum or foreach runs the filter over
            // lists again.
            var datas = lists.Where(c => c.NONature == AccountNature.Revenue);
            
            Entities context = new Entities();
            // queryBudget is an unexecuted query limited to this account book; each FirstOrDefault
            // on it below goes to the database again, once or twice for every account.
            var queryBudget = context.TBudget.Where(c => c.FIDAB == IDAB);
            decimal curBudgetRevenue = 0;//预计收入
            // Sum of the revenue budget amounts, which later becomes the starting point of the
            // budgeted savings.
            decimal _BudgetSavings2006 = 0;//2006年预计结存
            if (datas.Count() > 0)
            {
                datas = lists.Where(c => c.NONature == AccountNature.Revenue);
                if (datas.Count() > 0)
                {
                    foreach (var accountEntry in datas)
                    {
                        blEntry = new BLEntry();
                        blEntry.AccountNO = accountEntry.NO;
                        blEntry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;

                        blEntry.RowType = ReportRowType.DataRow;
                        blEntry.CurAmount1 = accountEntry.CurAmount1;
                        blEntry.CurAmount2 = 0;
                        //先求同年同月的预算金额，如果没有，则取之前最近一期的预算金额
                        var bEntry = queryBudget.FirstOrDefault(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month);
                        if (bEntry != null)
                        {
                            blEntry.CurAmount2 = bEntry.FAmount;
                        }
                        else
                        {
                            var bEntry2 = queryBudget.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (bEntry2 != null)
                            {
                                blEntry.CurAmount2 = bEntry2.FAmount;
                            }
                        }
                        curBudgetRevenue += blEntry.CurAmount2;//预计收入
                        _BudgetSavings2006 += blEntry.CurAmount2;//2006年预计结存
                        list.Add(blEntry);

                        //显示在概要里面
                        revenue.Add(blEntry);
                    }

                    //小计
                    blEntry = new BLEntry();
                    blEntry.Title = Resources.Report.SubTotal;
                    blEntry.RowType = ReportRowType.NoNatureTotal;
                    // The subtotal re-sums CurAmount1 over the same filter, so it equals the sum
                    // of the data rows just added.
                    blEntry.CurAmount1 = datas.Sum<ReportAccount>(c => c.CurAmount1);
                    _Savings += blEntry.CurAmount1;
                    blEntry.CurAmount2 = curBudgetRevenue;//预计收入
                    // For revenue, coming in above budget gets the happy face, below budget the
                    // unhappy face, and an exact match the normal face.
                    if (blEntry.CurAmount1 > blEntry.CurAmount2)
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
                    }
                    else if (blEntry.CurAmount1 < blEntry.CurAmount2)
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
                    }
                    else
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
                    }
                    list.Add(blEntry);

                    //空一行
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
            }
            else
            {
                // With no revenue accounts, a zero total row with the normal face stands in for
                // the section, so the layout still has a total line.
                list.Add(new BLEntry() { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0, ImgFace = RequestHelper.GetPath() + "images/normal.png" });
                list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }
            //空一行
            list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });

            //个人支出
            blEntry = new BLEntry();
            blEntry.Title = Resources.Report.PersonalExp;
            blEntry.RowType = ReportRowType.Nature;
            list.Add(blEntry);

            datas = lists.Where(c => c.NONature == AccountNature.Expenses);
            
            decimal curBudgetExpense = 0;//预计支出
            // Starts at the budgeted revenue and subtracts each expense budget, so it ends as
            // budgeted revenue minus budgeted expenses.
            decimal _BudgetSavings2007 = _BudgetSavings2006;//2007年预计结存
            if (datas.Count() > 0)
            {
                datas = lists.Where(c => c.NONature == AccountNature.Expenses);
                if (datas.Count() > 0)
                {
                    foreach (var accountEntry in datas)
                    {
                        blEntry = new BLEntry();
                        blEntry.AccountNO = accountEntry.NO;
                        blEntry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;

                        blEntry.RowType = ReportRowType.DataRow;
                        // The actual expense amount is negated for display; a source value of -120
                        // becomes 120.
                        blEntry.CurAmount1 = -accountEntry.CurAmount1;
                        blEntry.CurAmount2 = 0;
                        //先求同年同月的预算金额，如果没有，则取之前最近一期的预算金额
                        var bEntry = queryBudget.FirstOrDefault(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month);
                        if (bEntry != null)
                        {
                            blEntry.CurAmount2 = bEntry.FAmount;
                        }
                        else
                        {
                            // Same budget fallback as the revenue rows: exact month first,
                            // otherwise the latest earlier period for the account.
                            var bEntry2 = queryBudget.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (bEntry2 != null)
                            {
                                blEntry.CurAmount2 = bEntry2.FAmount;
                            }
                        }

                        curBudgetExpense += blEntry.CurAmount2;//预计支出
                        _BudgetSavings2007 -= blEntry.CurAmount2;//2007年预计结存
                        list.Add(blEntry);

                        //显示在概要里面
                        expense.Add(blEntry);
                    }
                    //小计
                    blEntry = new BLEntry();
                    blEntry.Title = Resources.Report.SubTotal;
                    blEntry.RowType = ReportRowType.NoNatureTotal;
                    // Negated like each data row. With revenue 1000 and expense source amounts
                    // summing to -300, this subtotal is 300 and _Savings becomes 1000 - 300 = 700.
                    blEntry.CurAmount1 = -datas.Sum<ReportAccount>(c => c.CurAmount1);
                    _Savings -= blEntry.CurAmount1;
                    blEntry.CurAmount2 = curBudgetExpense;//预计支出
                    // Faces are reversed from the revenue section: spending more than budget is
                    // unhappy, and spending less is happy.
                    if (blEntry.CurAmount1 > blEntry.CurAmount2)
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
                    }
                    else if (blEntry.CurAmount1 < blEntry.CurAmount2)
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
                    }
                    else
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
                    }

                    list.Add(blEntry);
                    //空一行
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
            }
            else
            {
                // Same zero placeholder as for revenue when there are no expense accounts.
                list.Add(new BLEntry() { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0, ImgFace = RequestHelper.GetPath() + "images/normal.png" });
                list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }
            //空一行
            list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });

            //结余超支
            blEntry = new BLEntry();
            blEntry.Title = Resources.Report.SavingsOverpaid;
            blEntry.RowType = ReportRowType.NatureTotal;
            // Compares the actual savings with the budgeted savings; actual 700 against budget 500
            // gets the happy face, and a negative actual value below budget gets the unhappy one.
            blEntry.CurAmount1 = _Savings;
            blEntry.CurAmount2 = _BudgetSavings2007;//2007年预计结存
            if (blEntry.CurAmount1 > blEntry.CurAmount2)
            {
                blEntry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
            }
            else if (blEntry.CurAmount1 < blEntry.CurAmount2)
            {
                blEntry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
            }
            else
            {
                blEntry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
            }
            list.Add(blEntry);

            return list;
        }
    }
}
