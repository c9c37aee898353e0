/*
 * Builds a monthly report that sets revenue and expense account totals against their budgets for
 * the account book held in the session. Page_Load resolves the services from the container, reads
 * the book id from the session and the year and month from the query string, and fixes the month's
 * first and last days. It then passes the report service's account list to GetPL. GetPL turns that
 * list into ordered display rows: a revenue section, an expense section and a closing savings row,
 * each with actual and budget amounts and a face icon comparing them. Budgets are read per account
 * from the TBudget table using the id and period that Page_Load stores in fields, so those fields
 * must be set before GetPL runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Unity;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Resources;

namespace QuadaVan.Report
{
    public partial class PLC_P : BasePage
    {
        /// <summary>
        /// Each field is filled in Page_Load with the concrete class resolved from the container.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        
        /// <summary>
        /// Holds the header values and the row list computed during Page_Load.
        /// </summary>
        protected ReportModel Model = new ReportModel();

        /// <summary>
        /// Set in Page_Load and read by GetPL's budget queries, so GetPL must only run after they
        /// are assigned.
        /// </summary>
        long IDAB = 0;
        int year = 0;
        int month = 0;
        protected string imgFace = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load runs on every request, including postbacks, so the services are resolved
            // and the report rebuilt each time.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            // If the book lookup returns null, reading Name throws a NullReferenceException and
            // the page stops here.
            IDAB = commonInformation.GetSessionIDAB();
            Model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
           
            // Missing query values fall back to the current year and month. A month outside 1–12
            // makes the DateTime constructor below throw ArgumentOutOfRangeException.
            year = RequestHelper.GetInt("year", DateTime.Now.Year);
            month = RequestHelper.GetInt("month", DateTime.Now.Month);

            Model.DateFrom = new DateTime(year, month, 1);
            // The last day is the first day plus one month minus one day. Month 2 of a leap year
            // ends on day 29, and month 12 ends on day 31 of the same year.
            Model.DateTo = new DateTime(year, month, 1).AddMonths(1).AddDays(-1);

            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            // The report service supplies per-account totals for the period, and GetPL reshapes
            // them into display rows.
            Model.list = GetPL(reportService.GetPL(IDAB, Model.DateFrom, Model.DateTo));
        }

        /// <summary>
        /// 綜合所得(C-F)           0
        ///    營業收入小計
        ///       
        /// 綜合所得(C-F)          -1
        ///   個人支出小計
        ///       
        /// 儲蓄(或超支)G      0+-1
        /// </summary>
        private List<BLEntry> GetPL(List<ReportAccount> lists)
        {
            // accumAmount1 ends as the revenue actual minus the displayed expense actual, and
            // accumAmount2 as the revenue budget minus the expense budget. Both feed the final
            // savings row.
            decimal accumAmount1 = 0;//將金額累積起來, 可判斷出超出預算是多與少.
            decimal accumAmount2 = 0;
            List<BLEntry> blEntryList = new List<BLEntry>();

            BLEntry blEntry = null;

            //營業收入輸出
            blEntry = new BLEntry();
            blEntry.Title = Resources.Report.SalaryIncome;
            blEntry.RowType = ReportRowType.Nature;

            // The section header is added whether or not any revenue accounts exist.
            blEntryList.Add(blEntry);
            // When no revenue accounts are present, the else branch adds a single zero row in
            // place of data rows and a subtotal.
            if (lists.Where(c => c.NONature == AccountNature.Revenue).Count() > 0)
            {
                var accountExpenseList = lists.Where(c => c.NONature == AccountNature.Revenue);

                if (accountExpenseList.Count() > 0)
                {
                    decimal accumSubtotal_1 = 0;
                    foreach (var accountEntry in accountExpenseList)
                    {
                        blEntry = new BLEntry();
                        blEntry.AccountNO = accountEntry.NO;
                        // The title embeds an HTML non-breaking space entity, so it only renders
                        // as a space when written to the page without HTML-encoding.
                        blEntry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        blEntry.RowType = ReportRowType.DataRow;

                        // The revenue actual keeps its stored sign. The budget stays 0 unless a
                        // TBudget row is found.
                        blEntry.CurAmount1 =  accountEntry.CurAmount1;
                        blEntry.CurAmount2 = 0;

                        //預算
                        var TBudgetList = from c in new Zero.DatabaseProvider.Entities().TBudget
                                          where c.FIDAB == IDAB 
                                          && c.FIDAcct == accountEntry.IDAcct 
                                          && c.FYear == this.year 
                                          && c.FMonth == this.month
                                          select c;

                        // This is an exact match on book, account, year and month. Each budget
                        // query opens its own Entities context.
                        var budgetItem = TBudgetList.FirstOrDefault();
                        if(budgetItem != null)
                        {
                            blEntry.CurAmount2 = budgetItem.FAmount;
                        }
                        else//當月沒有預算時, 依大排序找到第一個項目
                        {
                            //主要為處理預算在前期就編列
                            var budgetItemTop = from c in new Zero.DatabaseProvider.Entities().TBudget
                                                where c.FIDAB == IDAB &&
                                                c.FIDAcct == accountEntry.IDAcct &&
                                                (c.FYear < this.year || (c.FYear == this.year && c.FMonth < this.month))
                                                orderby c.FYear descending , c.FMonth descending
                                                select c;

                            // The fallback takes the most recent budget before the requested
                            // period, ordered by year then month descending. Viewing month 5 with
                            // budgets stored for months 1 and 3 of the same year uses the month 3
                            // amount; with no earlier row the budget stays 0.
                            var budgetItem1 = budgetItemTop.FirstOrDefault();
                            if (budgetItem1 != null)
                            {
                                blEntry.CurAmount2 = budgetItem1.FAmount;
                            }
                        }
                         
                        // The budget is added both to the section subtotal and to the overall
                        // budget balance.
                        accumSubtotal_1 += blEntry.CurAmount2;
                        accumAmount2 += blEntry.CurAmount2;

                        blEntryList.Add(blEntry);
                    }

                    //小計
                    blEntry = new BLEntry();
                    blEntry.Title = Resources.Report.SubTotal;
                    blEntry.RowType = ReportRowType.NoNatureTotal;
                    // The subtotal actual is summed from the source accounts rather than from the
                    // rows built above.
                    blEntry.CurAmount1 = accountExpenseList.Sum(c => c.CurAmount1);
                    accumAmount1 += blEntry.CurAmount1;
                    blEntry.CurAmount2 = accumSubtotal_1;
                    // For revenue, exceeding the budget is good: above budget shows happy, below
                    // shows unhappy, and equal shows normal. An actual of 52000 against a budget
                    // of 50000 gives happy.
                    if (blEntry.CurAmount1 > blEntry.CurAmount2)
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + @"images/happy.png";
                    }
                    else if (blEntry.CurAmount1 < blEntry.CurAmount2)
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + @"images/unhappy.png";
                    }
                    else
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + @"images/normal.png";
                    }
                    blEntryList.Add(blEntry);

                    // Together with the spacer added after the if/else, each populated section
                    // ends with two blank rows.
                    blEntryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
            }
            else
            {
                // This zero NatureTotal row with the normal face takes the place of the subtotal
                // when the section has no accounts.
                blEntryList.Add(new BLEntry() { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0, ImgFace = RequestHelper.GetPath() + @"images/normal.png" });
                blEntryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }
            blEntryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });

            blEntry = new BLEntry();
            blEntry.Title = Resources.Report.PersonalExp;
            blEntry.RowType = ReportRowType.Nature;

            blEntryList.Add(blEntry);
            // The expense branch mirrors the revenue one, with the actual sign flipped and the
            // faces reversed.
            if (lists.Where(c => c.NONature == AccountNature.Expenses).Count() > 0)
            {
                var accountExpenseList = lists.Where(c => c.NONature == AccountNature.Expenses);

                if (accountExpenseList.Count() > 0)
                {
                    decimal accumSubtotal_1 = 0;
                    foreach (var accountEntry in accountExpenseList)
                    {
                        blEntry = new BLEntry();
                        blEntry.AccountNO = accountEntry.NO;
                        blEntry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        blEntry.RowType = ReportRowType.DataRow;

                        // Expense actuals are negated for display, so an account whose CurAmount1
                        // is -3000 shows as 3000.
                        blEntry.CurAmount1 = -accountEntry.CurAmount1;
                        blEntry.CurAmount2 = 0;

                        //預算
                        var TBudgetList = from c in new Zero.DatabaseProvider.Entities().TBudget
                                          where c.FIDAB == IDAB
                                          && c.FIDAcct == accountEntry.IDAcct
                                          && c.FYear == this.year
                                          && c.FMonth == this.month
                                          select c;

                        var budgetItem = TBudgetList.FirstOrDefault();
                        if (budgetItem != null)
                        {
                            blEntry.CurAmount2 = budgetItem.FAmount;
                        }
                        else//當月沒有預算時, 依大排序找到第一個項目
                        {
                            var budgetItemTop = from c in new Zero.DatabaseProvider.Entities().TBudget
                                                where c.FIDAB == IDAB &&
                                                c.FIDAcct == accountEntry.IDAcct &&
                                                (c.FYear < this.year || (c.FYear == this.year && c.FMonth < this.month))
                                                orderby c.FYear descending, c.FMonth descending
                                                select c;

                            var budgetItem1 = budgetItemTop.FirstOrDefault();
                            if (budgetItem1 != null)
                            {
                                blEntry.CurAmount2 = budgetItem1.FAmount;
                            }
                        }

                        accumSubtotal_1 += blEntry.CurAmount2;
                        // The expense budget is subtracted from the overall budget balance while
                        // still adding to the section subtotal.
                        accumAmount2 -= blEntry.CurAmount2;

                        blEntryList.Add(blEntry);
                    }

                    blEntry = new BLEntry();
                    blEntry.Title = Resources.Report.SubTotal;
                    blEntry.RowType = ReportRowType.NoNatureTotal;
                    blEntry.CurAmount1 = -lists.Where(c => c.NONature == AccountNature.Expenses).Sum(c => c.CurAmount1);
                    // Subtracting the negated subtotal adds the raw expense sum to accumAmount1.
                    // Revenue of 50000 and raw expenses of -30000 give a displayed 30000 and an
                    // accumAmount1 of 20000.
                    accumAmount1 -= blEntry.CurAmount1;
                    blEntry.CurAmount2 = accumSubtotal_1;
                    // For expenses, spending above budget is bad, so these faces are the reverse
                    // of the revenue subtotal's.
                    if (blEntry.CurAmount1 > blEntry.CurAmount2)
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + @"images/unhappy.png";
                    }
                    else if (blEntry.CurAmount1 < blEntry.CurAmount2)
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + @"images/happy.png";
                    }
                    else
                    {
                        blEntry.ImgFace = RequestHelper.GetPath() + @"images/normal.png";
                    }
                    blEntryList.Add(blEntry);

                    blEntryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
            }
            else
            {
                // Same zero row as the revenue branch, used when no expense accounts are present.
                blEntryList.Add(new BLEntry() { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0, ImgFace = RequestHelper.GetPath() + @"images/normal.png" });
                blEntryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }
             
            blEntryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            blEntry = new BLEntry();
            blEntry.Title = Resources.Report.SavingsOverpaid;
            blEntry.RowType = ReportRowType.NatureTotal;
            // The closing row compares the actual net of revenue minus expenses against the
            // budgeted net. An actual net of 20000 against a budgeted 15000 gives happy, while a
            // net below budget gives unhappy.
            blEntry.CurAmount1 = accumAmount1;
            blEntry.CurAmount2 = accumAmount2;
            if (blEntry.CurAmount1 > blEntry.CurAmount2)
            {
                blEntry.ImgFace = RequestHelper.GetPath() + @"images/happy.png";
            }
            else if (blEntry.CurAmount1 < blEntry.CurAmount2)
            {
                blEntry.ImgFace = RequestHelper.GetPath() + @"images/unhappy.png";
            }
            else
            {
                blEntry.ImgFace = RequestHelper.GetPath() + @"images/normal.png";
            }
            blEntryList.Add(blEntry);

            // Row order is the revenue header, its rows, subtotal and spacers, then the expense
            // header with the same pattern, then a spacer and the savings row.
            return blEntryList;
        }
    }
}
