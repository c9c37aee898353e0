/*
 * Builds a monthly profit-and-loss report that compares each account's actual amount with its
 * budget for the session's account book. Page_Load resolves the services, reads the period from
 * the request and passes the report service's account amounts to GetPL, whose row list becomes
 * Model.list. GetPL walks income, cost of sales and expenses in that order. Each section is split
 * by account nature into data rows, subtotals and a section total; gross profit follows costs and
 * net profit comes last. Running totals shared across the sections feed the two profit rows, so
 * the section order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Unity;

namespace QuadaVan.Report
{
    /// <summary>
    /// Code-behind for the report page. All state lives in instance fields set during Page_Load, so
    /// each request's page instance holds one period's report.
    /// </summary>
    public class PL_E : BasePage
    {
        /// <summary>
        /// Report view model filled in Page_Load with the company name, period bounds, currency and
        /// the finished row list.
        /// </summary>
        protected ReportModel Model = new ReportModel();
        /// <summary>
        /// Account book id taken from the session. GetPL filters budgets by it, so it must be set
        /// before GetPL runs.
        /// </summary>
        private Int64 IDAB = 0;
        /// <summary>
        /// Report year and month from the request. The budget lookups in GetPL compare against
        /// these fields, not against Model.DateFrom.
        /// </summary>
        private int year = 0;
        private int month = 0;

        protected ICommonInformation commonInformation;//公共信息
        protected IAccountBookService accountBookService;//账本服务
        protected ICurrencyService currencyService;//货币服务
        protected IReportService reportService;//报表服务
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        /// <summary>
        /// The steps run in order: services first, then the session id, then the period, and only
        /// then GetPL, which reads IDAB, year and month from the fields.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The container resolves the concrete service types into the interface fields. There
            // is no postback check, so this happens on every load.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            IDAB = commonInformation.GetSessionIDAB(); //公司ID
            // The result of GetAccountBookByIDAB is dereferenced directly, so a book must exist
            // for the session id.
            Model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name; //公司名称
            // Missing year or month parameters fall back to the current year and month. A month
            // outside 1 to 12 makes the DateTime constructor below throw.
            this.year = RequestHelper.GetInt("year", DateTime.Now.Year);
            this.month = RequestHelper.GetInt("month", DateTime.Now.Month);
            Model.DateFrom = new DateTime(year, month, 1);
            // Last day of the month is the first day, plus one month, minus one day. For month 4
            // this gives day 30; for month 12 it rolls into the next year's first month and back
            // to day 31.
            Model.DateTo = new DateTime(year, month, 1).AddMonths(1).AddDays(-1);         
            // Code of the book's system currency, stored on the model alongside the amounts.
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            // The report service supplies the period's account amounts. GetPL only regroups and
            // sums them, and it reads the budgets itself.
            Model.list = GetPL(reportService.GetPL(IDAB, Model.DateFrom, Model.DateTo));
        }

        /// <summary>
        /// Builds the row list from top to bottom. Every data row carries the account's actual
        /// amount in CurAmount1 and its budget in CurAmount2. Cost and expense actuals are
        /// sign-flipped on the rows, while their budgets are used as stored.
        /// </summary>
        private List<BLEntry> GetPL(List<Zero.Core.Model.ReportAccount> lists)
        {
            // Running actual total across sections. Section totals add their raw, unflipped sums
            // here, so after costs it holds the gross-profit actual and after expenses the
            // net-profit actual.
            decimal decTotal1 = 0; //总实际金额
            // Running budget total: income budgets are added to it, and cost and expense budgets
            // are subtracted.
            decimal decTotal2 = 0; //总预算金额 

            // Budget subtotal for the current nature group. It is reset before each group except
            // the first income group, which relies on the zero initial value.
            decimal decSubTotalX = 0;  //小计预算金额
            // Budget subtotal for the current section, summed across its groups and read by that
            // section's total row.
            decimal decSubTotal1 = 0; // 小计预算金额

            List<BLEntry> entryList = new List<BLEntry>();
            BLEntry entry = null;

            // Section header row for income, added even when the section has no accounts.
            entry = new BLEntry();
            entry.Title = Resources.Report.Invoicing;
            entry.RowType = ReportRowType.Nature;
            Zero.DatabaseProvider.Entities db = new Zero.DatabaseProvider.Entities();
            // Budget rows for this account book. The query is deferred: each
            // Where(...).FirstOrDefault() below builds and runs its own lookup, one or two per
            // account.
            var tb = from c in db.TBudget where c.FIDAB == IDAB select c;
            entryList.Add(entry);
            // All income-type accounts. The set decides whether the section has content and later
            // supplies the section's actual total.
            var rent = from c in lists where c.NONature == AccountNature.Revenue || (c.NONature == AccountNature.SalesReturn || c.NONature == AccountNature.OtherIncome) select c;
            if (rent.Count() > 0)
            {
                // Each group query is deferred over lists, so Count, the foreach and Sum each
                // enumerate it again. The orderby on NO sorts the rows by account number within
                // the group.
                var v = from c in lists where c.NONature == AccountNature.Revenue orderby c.NO select c;
                if (v.Count() > 0)
                {
                    foreach (Zero.Core.Model.ReportAccount accountEntry in v)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        // The title puts an HTML non-breaking-space entity between the account
                        // number and the name.
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;

                        // Income actuals are copied as stored; the sales-return group below does
                        // the same.
                        entry.CurAmount1 = accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;
                        //获取预算
                        var tb1 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault();
                        if (tb1 != null)
                        {
                            entry.CurAmount2 = tb1.FAmount;
                        }
                        else
                        {
                            // With no budget for the month, fall back to the most recent earlier
                            // period. Take a report on month 5 with budgets only for months 3 and
                            // 7 of the previous year: year descending then month descending picks
                            // month 7 of the previous year. Budgets in later periods are never
                            // used, and with none the budget stays 0.
                            var tb2 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (tb2 != null)
                            {
                                entry.CurAmount2 = tb2.FAmount;
                            }
                        }
                        // The same budget feeds the group, section and grand totals; for income it
                        // is added to decTotal2.
                        decSubTotalX += entry.CurAmount2;
                        decSubTotal1 += entry.CurAmount2;
                        decTotal2 += entry.CurAmount2;
                        entryList.Add(entry);
                    }

                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // 计算小计
                    entry.CurAmount1 = v.Sum(c => c.CurAmount1); //总实际
                    entry.CurAmount2 = decSubTotalX;   //总预算
                    entryList.Add(entry);
                    // A blank spacer row follows every group subtotal.
                    entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                var s = from c in lists where c.NONature == AccountNature.SalesReturn orderby c.NO select c;
                if (s.Count() > 0)
                {
                    // Reset so the sales-return subtotal does not include revenue budgets;
                    // decSubTotal1 keeps accumulating across the section.
                    decSubTotalX = 0;  //小计预算金额
                    foreach (Zero.Core.Model.ReportAccount accountEntry in s)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;

                        entry.CurAmount1 = accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;
                        //获取预算
                        var tb1 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault();
                        if (tb1 != null)
                        {
                            entry.CurAmount2 = tb1.FAmount;
                        }
                        else
                        {
                            var tb2 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (tb2 != null)
                            {
                                entry.CurAmount2 = tb2.FAmount;
                            }
                        }
                        decSubTotalX += entry.CurAmount2;
                        decSubTotal1 += entry.CurAmount2;
                        decTotal2 += entry.CurAmount2;
                        entryList.Add(entry);
                    }

                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // 计算小计
                    entry.CurAmount1 = s.Sum(c => c.CurAmount1); //总实际
                    entry.CurAmount2 = decSubTotalX;   //总预算
                    entryList.Add(entry);
                    entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                var o = from c in lists where c.NONature == AccountNature.OtherIncome orderby c.NO select c;
                if (o.Count() > 0)
                {
                    // Other income repeats the pattern. Each of its budgets also adds to the
                    // section subtotal and to decTotal2.
                    decSubTotalX = 0;  //小计预算金额
                    foreach (Zero.Core.Model.ReportAccount accountEntry in o)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;

                        entry.CurAmount1 = accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;
                        //获取预算
                        var tb1 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault();
                        if (tb1 != null)
                        {
                            entry.CurAmount2 = tb1.FAmount;
                        }
                        else
                        {
                            var tb2 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (tb2 != null)
                            {
                                entry.CurAmount2 = tb2.FAmount;
                            }
                        }
                        decSubTotalX += entry.CurAmount2;
                        decSubTotal1 += entry.CurAmount2;
                        decTotal2 += entry.CurAmount2;
                        entryList.Add(entry);
                    }

                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // 计算小计
                    entry.CurAmount1 =  o.Sum(c => c.CurAmount1); //总实际
                    entry.CurAmount2 = decSubTotalX;   //总预算
                    entryList.Add(entry);
                    entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                // Section total row with no title. Its actual is the sum over every income
                // account, and its budget is the section's accumulated budget.
                entry = new BLEntry();
                entry.Title = "";
                entry.RowType = ReportRowType.NatureTotal;
                entry.CurAmount1 = rent.Sum(c => c.CurAmount1);
                // The income actual starts the running actual total.
                decTotal1 += entry.CurAmount1;
                entry.CurAmount2 = decSubTotal1;   //总预算
                // For income, beating the budget is good. Actual 1200 against budget 1000 gets the
                // happy face, 900 against 1000 the unhappy one, and equal amounts the normal one.
                if (entry.CurAmount1 > entry.CurAmount2)
                {
                    entry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
                }
                else if (entry.CurAmount1 < entry.CurAmount2)//悲伤脸
                {
                    entry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
                }
                else//正常脸
                {
                    entry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
                }
                // Single-letter flag on the section total. The cost, expense and net-profit totals
                // use C, E and N, and the gross-profit row leaves it empty.
                entry.UrlFlag = "I";
                entryList.Add(entry);
                entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });

            }
            else
            {
                // Empty section: a zero total with the normal face and no UrlFlag set, followed by
                // a blank row. The running totals are left untouched.
                entryList.Add(new BLEntry
                {
                    RowType = ReportRowType.NatureTotal,
                    Title = "",
                    CurAmount1 = 0,
                    CurAmount2 = 0,
                    ImgFace = RequestHelper.GetPath() + "images/normal.png",
                });
                entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }

            //成本  
            entry = new BLEntry();
            entry.Title = Resources.Report.CostofSales;
            entry.RowType = ReportRowType.Nature;
            entryList.Add(entry);
            // Cost accounts of both natures. As with income, the set is used for the content check
            // and for the section's actual total.
            var wn = from c in lists where c.NONature == AccountNature.COGS || c.NONature == AccountNature.PurchasesReturn select c;
            if (wn.Count() > 0)
            {
                // Starts the cost section's budget subtotal. It is only reached when the section
                // has accounts, and the expense section resets it again on its own.
                decSubTotal1 = 0;
                var v = from c in lists where c.NONature == AccountNature.COGS orderby c.NO select c;
                if (v.Count() > 0)
                {
                    decSubTotalX = 0;
                    foreach (Zero.Core.Model.ReportAccount accountEntry in v)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;

                        // Cost actuals are shown with their sign flipped while the budget is taken
                        // as stored, so the row compares the flipped actual with the stored
                        // budget.
                        entry.CurAmount1 = -accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;
                        var tb1 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault();
                        if (tb1 != null)
                        {
                            entry.CurAmount2 = tb1.FAmount;
                        }
                        else
                        {
                            var tb2 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (tb2 != null)
                            {
                                entry.CurAmount2 = tb2.FAmount;
                            }
                        }
                        decSubTotalX += entry.CurAmount2;
                        decSubTotal1 += entry.CurAmount2;
                        // Cost budgets reduce the running budget total, while the actual side is
                        // added at the section total below.
                        decTotal2 -= entry.CurAmount2;
                        entryList.Add(entry);
                    }

                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // 计算小计
                    entry.CurAmount1 = -v.Sum(c => c.CurAmount1); //总实际
                    entry.CurAmount2 = decSubTotalX;   //总预算
                    entryList.Add(entry);
                    entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }


                var s = from c in lists where c.NONature == AccountNature.PurchasesReturn orderby c.NO select c;
                if (s.Count() > 0)
                {
                    decSubTotalX = 0;  //小计预算金额 
                    foreach (Zero.Core.Model.ReportAccount accountEntry in s)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;

                        entry.CurAmount1 = -accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;
                        var tb1 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault();
                        if (tb1 != null)
                        {
                            entry.CurAmount2 = tb1.FAmount;
                        }
                        else
                        {
                            var tb2 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (tb2 != null)
                            {
                                entry.CurAmount2 = tb2.FAmount;
                            }
                        }
                        decSubTotalX += entry.CurAmount2;
                        decSubTotal1 += entry.CurAmount2;
                        decTotal2 -= entry.CurAmount2;
                        entryList.Add(entry);
                    }

                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // 计算小计
                    entry.CurAmount1 = -s.Sum(c => c.CurAmount1); //总实际
                    entry.CurAmount2 = decSubTotalX;   //总预算
                    entryList.Add(entry);
                    entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }


                entry = new BLEntry();
                entry.Title = "";
                entry.RowType = ReportRowType.NatureTotal;
                // The raw sum goes into decTotal1 before it is flipped for the row. If the cost
                // accounts sum to -400 with budgets of 350, the row shows 400 against 350,
                // decTotal1 gains -400 and decTotal2 loses 350.
                entry.CurAmount1 = wn.Sum(c => c.CurAmount1);
                decTotal1 += entry.CurAmount1;
                entry.CurAmount1 = -entry.CurAmount1;
                entry.CurAmount2 = decSubTotal1;   //总预算
                //成本 只有在超出比较 才是不开心 
                if (entry.CurAmount1 > entry.CurAmount2)
                {
                    entry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
                }
                else if (entry.CurAmount1 < entry.CurAmount2)
                {
                    // Spending below budget, such as 300 against 350, gets the happy face.
                    entry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
                }
                else//正常脸
                {
                    entry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
                }


                // Flag C marks the cost total. Unlike the income branch, no blank row is added
                // after it here.
                entry.UrlFlag = "C";
                entryList.Add(entry);
            }
            else
            {
                entryList.Add(new BLEntry
                {
                    RowType = ReportRowType.NatureTotal,
                    Title = "",
                    CurAmount1 = 0,
                    CurAmount2 = 0,
                    ImgFace = RequestHelper.GetPath() + "images/normal.png",
                });
                // With no costs, this blank row and the one added next both appear, so the gap
                // before gross profit is two rows instead of one.
                entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }

            // Spacer before gross profit, added whichever cost branch ran.
            entryList.Add(new BLEntry()
            {
                RowType = ReportRowType.BlankRow,
            });
            //毛利
            entry = new BLEntry();
            // Gross profit uses the running totals as they stand after income and costs. For
            // example, 1000 income and -400 costs give an actual of 600, and its budget is the
            // income budgets minus the cost budgets.
            entry.Title = Resources.Report.GrossProfit;
            entry.RowType = ReportRowType.NatureTotal;
            entry.CurAmount1 = decTotal1;
            entry.CurAmount2 = decTotal2;
            // No face and an empty flag: this row gets no comparison against its budget.
            entry.ImgFace = "";
            entry.UrlFlag = "";
            entryList.Add(entry);

            entryList.Add(new BLEntry()
            {
                RowType = ReportRowType.BlankRow,
            });

            //费用
            entry = new BLEntry();
            entry.Title = Resources.Report.Expenses;
            entry.RowType = ReportRowType.Nature;
            entryList.Add(entry);
            // Expense accounts of all three natures. The content check and the section's actual
            // total use this set.
            var en = from c in lists where c.NONature == AccountNature.Expenses || ( c.NONature == AccountNature.ProvisionForBadDebt || c.NONature == AccountNature.OtherExpenses ) select c;
            if (en.Count() > 0)
            {
                // Restarts the section budget subtotal so cost budgets are not carried into the
                // expense total.
                decSubTotal1 = 0;
                var v = from c in lists where c.NONature == AccountNature.Expenses orderby c.NO select c;
                if (v.Count() > 0)
                {
                    decSubTotalX = 0;  //小计预算金额 
                    foreach (Zero.Core.Model.ReportAccount accountEntry in v)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;

                        // Expense actuals are flipped like costs. Their budgets are used as stored
                        // and subtracted from decTotal2.
                        entry.CurAmount1 = -accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;
                        var tb1 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault();
                        if (tb1 != null)
                        {
                            entry.CurAmount2 = tb1.FAmount;
                        }
                        else
                        {
                            var tb2 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (tb2 != null)
                            {
                                entry.CurAmount2 = tb2.FAmount;
                            }
                        }
                        decSubTotalX += entry.CurAmount2;
                        decSubTotal1 += entry.CurAmount2;
                        decTotal2 -= entry.CurAmount2;
                        entryList.Add(entry);
                    }

                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // 计算小计
                    entry.CurAmount1 = -v.Sum(c => c.CurAmount1); //总实际
                    entry.CurAmount2 = decSubTotalX;   //总预算
                    entryList.Add(entry);
                    entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                var s = from c in lists where c.NONature == AccountNature.ProvisionForBadDebt orderby c.NO select c;
                if (s.Count() > 0)
                {
                    // Each expense group resets only its own subtotal; the section subtotal keeps
                    // summing.
                    decSubTotalX = 0;  //小计预算金额 
                    foreach (Zero.Core.Model.ReportAccount accountEntry in s)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;

                        entry.CurAmount1 = -accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;
                        var tb1 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault();
                        if (tb1 != null)
                        {
                            entry.CurAmount2 = tb1.FAmount;
                        }
                        else
                        {
                            var tb2 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (tb2 != null)
                            {
                                entry.CurAmount2 = tb2.FAmount;
                            }
                        }
                        decSubTotalX += entry.CurAmount2;
                        decSubTotal1 += entry.CurAmount2;
                        decTotal2 -= entry.CurAmount2;
                        entryList.Add(entry);
                    }

                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // 计算小计
                    entry.CurAmount1 = -s.Sum(c => c.CurAmount1); //总实际
                    entry.CurAmount2 = decSubTotalX;   //总预算
                    entryList.Add(entry);
                    entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                var o = from c in lists where c.NONature == AccountNature.OtherExpenses orderby c.NO select c;
                if (o.Count() > 0)
                {
                    decSubTotalX = 0;  //小计预算金额 
                    foreach (Zero.Core.Model.ReportAccount accountEntry in o)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = accountEntry.NO;
                        entry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;
                        entry.RowType = ReportRowType.DataRow;

                        entry.CurAmount1 = -accountEntry.CurAmount1;
                        entry.CurAmount2 = 0;
                        var tb1 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault();
                        if (tb1 != null)
                        {
                            entry.CurAmount2 = tb1.FAmount;
                        }
                        else
                        {
                            var tb2 = tb.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (tb2 != null)
                            {
                                entry.CurAmount2 = tb2.FAmount;
                            }
                        }
                        decSubTotalX += entry.CurAmount2;
                        decSubTotal1 += entry.CurAmount2;
                        decTotal2 -= entry.CurAmount2;
                        entryList.Add(entry);
                    }

                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    // 计算小计
                    entry.CurAmount1 = -o.Sum(c => c.CurAmount1); //总实际
                    entry.CurAmount2 = decSubTotalX;   //总预算
                    entryList.Add(entry);
                    entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }



                entry = new BLEntry();
                entry.Title = "";
                entry.RowType = ReportRowType.NatureTotal;
                // Same pattern as costs: the raw sum enters decTotal1, then the row shows it
                // negated against the section budget.
                entry.CurAmount1 = en.Sum(c => c.CurAmount1);
                decTotal1 += entry.CurAmount1;
                entry.CurAmount1 = -entry.CurAmount1;
                entry.CurAmount2 = decSubTotal1;   //总预算
                // Expenses follow the cost rule: over budget is unhappy, under budget is happy and
                // equal is normal.
                if (entry.CurAmount1 > entry.CurAmount2)
                {
                    entry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
                }
                else if (entry.CurAmount1 < entry.CurAmount2)
                {
                    entry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
                }
                else//正常脸
                {
                    entry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
                }
                // Flag E marks the expense total.
                entry.UrlFlag = "E";
                entryList.Add(entry);
                entryList.Add(new BLEntry()
                {
                    RowType = ReportRowType.BlankRow,
                });
            }
            else
            {
                // With no expense accounts, the row is a zero total with the normal face and the
                // totals stay unchanged.
                entryList.Add(new BLEntry
                {
                    RowType = ReportRowType.NatureTotal,
                    Title = "",
                    CurAmount1 = 0,
                    CurAmount2 = 0,
                    ImgFace = RequestHelper.GetPath() + "images/normal.png",
                });
                entryList.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }
            //main
            entry = new BLEntry();
            // Net profit reads the final running totals. Continuing the example, income 1000,
            // costs -400 and expenses -100 give an actual of 500, and budgets of 900, 350 and 120
            // give 430.
            entry.Title = Resources.Report.NetProfit;
            entry.RowType = ReportRowType.NatureTotal;
            entry.CurAmount1 = decTotal1;
            entry.CurAmount2 = decTotal2;
            // As with income, an amount higher than budget is good, so 500 against 430 shows the
            // happy face.
            if (entry.CurAmount1 > entry.CurAmount2)
            {
                entry.ImgFace = RequestHelper.GetPath() + "images/happy.png";
            }
            else if (entry.CurAmount1 < entry.CurAmount2)//悲伤脸
            {
                entry.ImgFace = RequestHelper.GetPath() + "images/unhappy.png";
            }
            else//正常脸
            {
                entry.ImgFace = RequestHelper.GetPath() + "images/normal.png";
            }

            // Flag N marks the net-profit row.
            entry.UrlFlag = "N";

            entryList.Add(entry);
            // Page_Load stores this list in Model.list, and its order is the row order of the
            // report.
            return entryList;
        }
    }
}
