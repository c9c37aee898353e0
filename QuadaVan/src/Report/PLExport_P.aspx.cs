/*
 * Produces a monthly income-and-expense CSV for the session's account book, comparing actual
 * amounts with budgets. Page_Load reads the year and month from the request and asks the report
 * service for per-account amounts over that calendar month. It passes them to GetPL, which turns
 * them into an ordered list of typed rows: a revenue section, an expense section and a final
 * savings row, each section with data rows, a subtotal and blank spacers. Page_Load then writes
 * each row as a CSV line chosen by its row type and sends the file as a download. GetPL reads the
 * IDAB, year and month fields, so Page_Load must set them before calling it.
 */
using System;
using System.Linq;
using Unity;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using System.Collections.Generic;
using Zero.DatabaseProvider;
using System.Data;
using System.Data.SqlClient;

namespace QuadaVan.Report
{
    public partial class PLExport_P : BasePage
    {
        protected ReportModel Model = new ReportModel();

        protected ICommonInformation commonInformation;                         //共同信息

        protected IAccountBookService accountBookService;                       //账套服务 
        protected ICurrencyService currencyService;                             //币种服务 
        protected IReportService reportService;                                 //报表服务 
        protected IAccountService accountService;                               //科目服务 
        protected ISystemProfileService systemProfileService;

        /// <summary>
        /// Set by Page_Load before GetPL runs; GetPL reads all three to filter budgets by account
        /// book and to pick the budget period.
        /// </summary>
        long IDAB = 0;                                                          //当前账套 
        int year = 0;                                                           //年 
        int month = 0;                                                          //月 
        protected string imgFace = "";                                          //图片 

        protected void Page_Load(object sender, EventArgs e)
        {
            // Each request resolves the concrete service types from the container before any of
            // them is used below.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            System.Text.StringBuilder sb = new System.Text.StringBuilder("");   //CSV字符 
            IDAB = commonInformation.GetSessionIDAB();                          //当前账套 
            // A local model, distinct from the Model field, carries the report period, currency
            // and rows into the CSV loop.
            ReportModel Model = new ReportModel();
            Model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
            // Year and month come from the request values named year and month, falling back to
            // today's; a month outside 1 to 12 makes the DateTime constructor below throw.
            year = RequestHelper.GetInt("year", DateTime.Now.Year);             //年 
            month = RequestHelper.GetInt("month", DateTime.Now.Month);          //月 
            Model.DateFrom = new DateTime(year, month, 1);                      //报表起始日期 
            // Last day of the month: for 2024 and 2, the 1st of February plus one month is 1
            // March, and minus one day gives 29 February.
            Model.DateTo = (new DateTime(year, month, 1)).AddMonths(1).AddDays(-1);//报表结束日期 
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;            //本位币 

            // GetPL reshapes the report service's per-account amounts for the whole month into
            // display rows; the CSV below is built only from those rows.
            Model.list = GetPL(reportService.GetPL(IDAB, Model.DateFrom, Model.DateTo));
            sb.Append(accountBookService.GetAccountBookByIDAB(IDAB).Name + "\n");

            sb.Append("\n");
            // Arguments are year then month, but the pattern puts {1} first, so March 2024 prints
            // as 3/2024.
            sb.AppendFormat(Resources.Report.MonthlyStatusfor + " {1}/{0}\n", Model.DateFrom.Year, Model.DateFrom.Month); //报表期间
            sb.Append("\n");
            // The first column is left for the row title, and an empty column follows Actual and
            // Budgeted, matching the double-comma gaps in the data lines; each heading shows the
            // base currency.
            sb.AppendFormat("," + Resources.Report.Actual + " ({0}),," + Resources.Report.Budgeted + " ({0}),," + Resources.Report.Variance + " ({0})\n", Model.Cur);//表头

            // Each row type picks its CSV shape: section headings print their title alone; totals
            // and data rows print title, actual, budget and actual minus budget; blank rows print
            // an empty line. ImgFace is not written.
            foreach (var entryModel in Model.list)
            {
                if (entryModel.RowType == ReportRowType.Nature)
                {
                    // GetPL joins account number and name with an HTML non-breaking-space entity,
                    // which is turned back into a plain space for the CSV.
                    sb.AppendFormat("{0}\n", entryModel.Title.Replace("&nbsp;", " "));
                }
                else if (entryModel.RowType == ReportRowType.NoNature)
                {
                    sb.AppendFormat("{0}\n", entryModel.Title.Replace("&nbsp;", " "));
                }
                else if (entryModel.RowType == ReportRowType.NatureTotal)
                {
                    // Rounding to two decimals happens after subtracting: actual 1200.456 and
                    // budget 1000 give 1200.46, 1000 and 200.46.
                    sb.AppendFormat("{0},{1},,{2},,{3}\n", Helper.CsvField(entryModel.Title.Replace("&nbsp;", " ")), System.Math.Round(entryModel.CurAmount1, 2), System.Math.Round(entryModel.CurAmount2, 2), System.Math.Round(entryModel.CurAmount1 - entryModel.CurAmount2, 2));
                }
                else if (entryModel.RowType == ReportRowType.NoNatureTotal)
                {
                    sb.AppendFormat("{0},{1},,{2},,{3}\n", Helper.CsvField(entryModel.Title.Replace("&nbsp;", " ")), System.Math.Round(entryModel.CurAmount1, 2), System.Math.Round(entryModel.CurAmount2, 2), System.Math.Round(entryModel.CurAmount1 - entryModel.CurAmount2, 2));
                }
                else if (entryModel.RowType == ReportRowType.BlankRow)
                {
                    sb.Append("\n");
                }
                else if (entryModel.RowType == ReportRowType.DataRow)
                {
                    sb.AppendFormat("{0},{1},,{2},,{3}\n", Helper.CsvField(entryModel.Title.Replace("&nbsp;", " ")), System.Math.Round(entryModel.CurAmount1, 2), System.Math.Round(entryModel.CurAmount2, 2), System.Math.Round(entryModel.CurAmount1 - entryModel.CurAmount2, 2));
                }
            }
            // Hands the UTF-8 bytes of the whole CSV to Helper.ExportFile with a CSV content type
            // and a fixed file name.
            Zero.WebHelper.Helper.ExportFile(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), "application/CSV", "Monthly Status.csv");
        }

        /// <summary>
        /// Builds the rows in a fixed order: revenue heading, revenue data rows and subtotal,
        /// expense heading, expense data rows and subtotal, then one savings row. Two running
        /// totals feed that last row: totalIncome holds the actual net and totalOutgo the budget
        /// net.
        /// </summary>
        private List<BLEntry> GetPL(List<ReportAccount> lists)
        {
            // Actual net: the revenue subtotal minus the displayed expense subtotal.
            decimal totalIncome = 0;
            // Budget net: revenue budgets minus expense budgets.
            decimal totalOutgo = 0;
            List<BLEntry> list = new List<BLEntry>();
            BLEntry blEntry = null;
            blEntry = new BLEntry();
            blEntry.Title = Resources.Report.SalaryIncome;                      //包括薪资 
            blEntry.RowType = ReportRowType.Nature;
            list.Add(blEntry);
            //1.收入 
            var list3 = lists.Where(c => c.NONature == AccountNature.Revenue);  //只到账户                     
            Entities entities = new Entities();                                 //预算实体 
            // Budgets for this account book only; the per-account lookups below narrow it by
            // account and period.
            var list4 = entities.TBudget.Where(c => c.FIDAB == IDAB);           //预算查询 
            decimal xxtotalIncome = 0;                                          //大分类小计     
            // With no revenue accounts, the section gets a zero NatureTotal row with an empty
            // title instead of data rows and a subtotal.
            if (list3.Count() > 0)
            {
                var plList = lists.Where(c => c.NONature == AccountNature.Revenue).OrderBy(c => c.NO);//只到账户 
                if (plList.Count() > 0)
                {
                    foreach (var accountEntry in plList)
                    {
                        blEntry = new BLEntry();
                        blEntry.AccountNO = accountEntry.NO;                    //科目 
                        blEntry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;                                                           //标题 
                        blEntry.RowType = ReportRowType.DataRow;                //数据行 
                        blEntry.CurAmount1 = accountEntry.CurAmount1;           //发生 
                        blEntry.CurAmount2 = 0;                                 //预算 
                        // Budget lookup takes the report month's own entry if present, otherwise
                        // the latest earlier one: for March 2024 with entries only for January
                        // 2024 and December 2023, January's is used. With none at or before the
                        // month, the budget stays 0.
                        var m = list4.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault();//预算 
                        if (m != null)
                        {
                            blEntry.CurAmount2 = m.FAmount;
                        }
                        else                                                    //做个变通，预算继续往上拿，拿到一个近期的数值 
                        {
                            //就近原则 
                            var m2 = list4.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (m2 != null)
                            {
                                blEntry.CurAmount2 = m2.FAmount;
                            }
                        }
                        xxtotalIncome += blEntry.CurAmount2;                    //预算
                        // Revenue budgets add to the budget net, which the final row uses as its
                        // budget.
                        totalOutgo += blEntry.CurAmount2;
                        list.Add(blEntry);
                    }
                    blEntry = new BLEntry();
                    blEntry.Title = Resources.Report.SubTotal;                  //小计 
                    blEntry.RowType = ReportRowType.NoNatureTotal;
                    // Subtotal actual is summed from the source accounts, which hold the same
                    // values as the data rows here.
                    blEntry.CurAmount1 = plList.Sum(c => c.CurAmount1);         //发生 
                    totalIncome += blEntry.CurAmount1;                          //发生 
                    blEntry.CurAmount2 = xxtotalIncome;                         //预算 
                    // For revenue, beating budget counts as good: happy when actual exceeds
                    // budget, unhappy when below, normal when equal.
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
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
            }
            else
            {
                // The empty title and zeros still print a CSV line of 0, 0 and 0 under the
                // heading.
                list.Add(new BLEntry { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0, ImgFace = RequestHelper.GetPath() + "images/normal.png" });
                list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            }

            //一个空行 
            list.Add(new BLEntry { RowType = ReportRowType.BlankRow });

            //2.支出 
            blEntry = new BLEntry();
            blEntry.Title = Resources.Report.PersonalExp;                       //个人支出 
            blEntry.RowType = ReportRowType.Nature;
            list.Add(blEntry);
            // Expense accounts get the same treatment as revenue, with signs and faces reversed.
            var list5 = lists.Where(c => c.NONature == AccountNature.Expenses); //只到账户 
            if (list5.Count() > 0)
            {
                var plList1 = lists.Where(c => c.NONature == AccountNature.Expenses).OrderBy(c => c.NO);//只到账户 
                if (plList1.Count() > 0)
                {
                    decimal totalIncome1 = 0;                                   //大分类小计 
                    foreach (var accountEntry in plList1)
                    {
                        blEntry = new BLEntry();
                        blEntry.AccountNO = accountEntry.NO;                    //科目 
                        blEntry.Title = accountEntry.NO + "&nbsp;" + accountEntry.Name;                                                           //标题 
                        blEntry.RowType = ReportRowType.DataRow;                //数据行 
                        // Expense actuals are negated for display, and the subtotal negates the
                        // same sum, so an account with CurAmount1 of -300 shows 300.
                        blEntry.CurAmount1 = -accountEntry.CurAmount1;          //发生 
                        blEntry.CurAmount2 = 0;                                 //预算 
                        var m = list4.Where(c => c.FIDAcct == accountEntry.IDAcct && c.FYear == year && c.FMonth == month).FirstOrDefault(); //预算 
                        if (m != null)
                        {
                            blEntry.CurAmount2 = m.FAmount;
                        }
                        else                                                    //做个变通，预算继续往上拿，拿到一个近期的数值 
                        {
                            var m2 = list4.Where(c => c.FIDAcct == accountEntry.IDAcct && (c.FYear < year || (c.FYear == year && c.FMonth < month))).OrderByDescending(c => c.FYear).ThenByDescending(c => c.FMonth).FirstOrDefault();
                            if (m2 != null)
                            {
                                blEntry.CurAmount2 = m2.FAmount;
                            }
                        }
                        totalIncome1 += blEntry.CurAmount2;                     //预算     
                        // Expense budgets are taken off the budget net, where revenue budgets were
                        // added.
                        totalOutgo -= blEntry.CurAmount2;
                        list.Add(blEntry);
                    }
                    blEntry = new BLEntry();
                    blEntry.Title = Resources.Report.SubTotal;                  //小计 
                    blEntry.RowType = ReportRowType.NoNatureTotal;
                    blEntry.CurAmount1 = -plList1.Sum(c => c.CurAmount1);       //发生 
                    // The displayed expense actual is subtracted from the actual net.
                    totalIncome -= blEntry.CurAmount1;                          //发生 
                    blEntry.CurAmount2 = totalIncome1;                          //预算 
                    // Faces are reversed for expenses: spending above budget is unhappy, and below
                    // budget is happy.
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
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
            }
            else
            {
                // Same placeholder as the empty revenue section: a zero total row followed by a
                // blank row.
                list.Add(new BLEntry { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0, ImgFace = RequestHelper.GetPath() + "images/normal.png" });
                list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            }

            //一个空行 
            list.Add(new BLEntry { RowType = ReportRowType.BlankRow });

            //3.结余 
            blEntry = new BLEntry();
            // Final row compares actual net with budget net: revenue actual 5000 and expense
            // actual 3000 give 2000, and budgets of 4800 and 3200 give 1600, so the face is happy
            // and the CSV variance is 400.
            blEntry.Title = Resources.Report.SavingsOverpaid;
            blEntry.RowType = ReportRowType.NatureTotal;
            blEntry.CurAmount1 = totalIncome;
            blEntry.CurAmount2 = totalOutgo;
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
