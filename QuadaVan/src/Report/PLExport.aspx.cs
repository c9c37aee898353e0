/*
 * Builds a profit and loss statement for the account book held in the session and sends it to the
 * browser as a CSV download. Page_Load resolves its services, reads the date range from the query
 * string and asks the report service for per-account amounts. It hands those amounts to GetPL,
 * which arranges them into an ordered list of heading, account, subtotal, total and blank rows.
 * Page_Load then walks that list once, writing one CSV line per row with this year's amount in the
 * second column and last year's in the fourth, and passes the UTF-8 bytes to Helper.ExportFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Unity;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// Page whose only work happens in Page_Load; the service fields are filled there on each
    /// request and are null before it runs.
    /// </summary>
    public class PLExport : BasePage
    {
        /// <summary>
        /// Service fields are declared as interfaces but filled with concrete types resolved from
        /// the container in Page_Load, so anything using them must run after that point.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected ReportModel Model = new ReportModel();
        /// <summary>
        /// Runs the whole export in one pass: resolve services, build the model, turn the report
        /// accounts into rows, write the CSV text, then hand it to the export helper.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            StringBuilder sb = new StringBuilder();

            // The session's account book id selects the company name, the system currency and the
            // report data, so all three describe the same book.
            long iDAB = commonInformation.GetSessionIDAB();
            ReportModel model = new ReportModel();
            model.CompanyName = accountBookService.GetAccountBookByIDAB(iDAB).Name;
            // Both ends of the range come from the query string, with DateTime.Now supplied as the
            // default value; the same two dates go to the title line and to the report query.
            model.DateFrom = RequestQueryStringHelper.GetDateTime("DateFrom", DateTime.Now);
            model.DateTo = RequestQueryStringHelper.GetDateTime("DateTo", DateTime.Now);
            model.Cur = currencyService.GetSystemCurrency(iDAB).Cur;

            // The report service returns a flat list of accounts with two amounts each; the
            // private GetPL below turns it into display rows in statement order.
            model.list = GetPL(reportService.GetPL(iDAB, model.DateFrom, model.DateTo));

            // First CSV line is the company name passed through Helper.CsvField, followed by a
            // blank line.
            sb.Append(Helper.CsvField(accountBookService.GetAccountBookByIDAB(iDAB).Name));
            sb.Append("\n");
            sb.Append("\n");
            // Title line with the date range; ToShortDateString formats with the current culture,
            // so the date text follows the culture the request runs under.
            sb.AppendFormat(Resources.Report.PLforPeriodFm + " {0} " + Resources.Report.To + " {1}\n", model.DateFrom.ToShortDateString(), model.DateTo.ToShortDateString());
            sb.Append("\n");
            // Column header: an empty first cell above the titles, this year's label in column
            // two, an empty column three, and last year's label in column four. Both labels carry
            // the currency code through the single {0} argument, and the empty third column
            // matches the ",," between the two amounts on every amount row below.
            sb.AppendFormat("," + Resources.Report.ThisYear + " ({0}),," + Resources.Report.LastYear + " ({0}),\n", model.Cur);
                                          
            //循环添加金额处理                     
            foreach (BLEntry c in model.list)
            {                 
                // Heading rows are written as the bare title on its own line, with no amount cells
                // and without Helper.CsvField. In every branch the &nbsp; entity that GetPL puts
                // between account number and name is turned back into a plain space.
                if (c.RowType == ReportRowType.Nature)
                {
                    sb.AppendFormat("{0}\n",c.Title.Replace("&nbsp;"," "));                }
                else if (c.RowType == ReportRowType.NoNature)
                {
                    sb.AppendFormat("{0}\n", c.Title.Replace("&nbsp;", " "));
                }
                else if (c.RowType == ReportRowType.NatureTotal)
                {
                    // Totals and account rows share one layout: the title through CsvField, this
                    // year rounded to two places, an empty column, then last year rounded.
                    // Math.Round on decimal uses banker's rounding by default, so 12.345 becomes
                    // 12.34 and 12.355 becomes 12.36.
                    sb.AppendFormat("{0},{1},,{2}\n", Helper.CsvField(c.Title.Replace("&nbsp;", " ")), Math.Round(c.CurAmount1,2), Math.Round(c.CurAmount2,2));
                }
                else if (c.RowType == ReportRowType.NoNatureTotal)
                {
                    sb.AppendFormat("{0},{1},,{2}\n", Helper.CsvField(c.Title.Replace("&nbsp;", " ")), Math.Round(c.CurAmount1,2), Math.Round(c.CurAmount2,2));
                }
                else if (c.RowType == ReportRowType.BlankRow)
                {
                    // Blank rows produce an empty CSV line, separating the sections and sub-blocks
                    // built by GetPL.
                    sb.Append("\n");
                }
                else if (c.RowType == ReportRowType.DataRow)
                {
                    sb.AppendFormat("{0},{1},,{2}\n", Helper.CsvField(c.Title.Replace("&nbsp;", " ")), Math.Round(c.CurAmount1,2), Math.Round(c.CurAmount2,2));
                }
            }

            // UTF8.GetBytes emits only the encoded characters, with no byte-order mark in front.
            byte[] file = Encoding.UTF8.GetBytes(sb.ToString());
            // The bytes, a CSV content type and a fixed download name are passed to
            // Helper.ExportFile; the name does not change with the company or the dates.
            Helper.ExportFile(file, "application/CSV", "Profit and Loss Account.csv");
        }

        /// <summary>
        /// Turns the flat account list into display rows in three sections (income, cost of sales
        /// and expenses), each opened by a Nature heading. Inside a section, each account nature
        /// forms its own sub-block in a fixed order, with accounts sorted by NO and followed by a
        /// SubTotal row and a blank row. A section ends in a NatureTotal row with an empty title.
        /// Accounts whose nature is none of the eight listed are left out, and a null list throws
        /// ArgumentNullException from Where.
        /// </summary>
        private List<BLEntry> GetPL(List<ReportAccount> lists)
        {
            // Running gross and then net profit for the two amount columns; they collect each
            // section's raw sum before any sign is flipped for display.
            decimal dr_thisyear = 0;
            decimal dr_lastyear = 0;
            List<BLEntry> bllist = new List<BLEntry>();
            BLEntry node = null;

            node = new BLEntry();
            node.Title = Resources.Report.Invoicing;
            node.RowType = ReportRowType.Nature;
            bllist.Add(node);

            // gp1 is a deferred query: each Count, Sum or foreach on it, and on list below, scans
            // lists again.
            IEnumerable<ReportAccount> gp1 = lists.Where(c => c.NONature == AccountNature.Revenue
                                || c.NONature == AccountNature.SalesReturn
                                || c.NONature == AccountNature.OtherIncome);

            IOrderedEnumerable<ReportAccount> list;
            ReportAccount item;
            // With no income accounts at all, the else branch still writes a zero NatureTotal and
            // a blank row, so the section keeps the same shape.
            if (gp1.Count() > 0)
            {
                list = lists.Where(c=>c.NONature==AccountNature.Revenue).OrderBy(c=>c.NO);
                if (list.Count() > 0)
                {
                    foreach (ReportAccount account in list)
                    {
                        item = account;
                        node = new BLEntry();
                        node.AccountNO = item.NO;
                        // The title joins number and name with an HTML non-breaking space entity;
                        // for example, account 4000 named Sales gives 4000&nbsp;Sales, which
                        // Page_Load writes as 4000 Sales.
                        node.Title = item.NO + "&nbsp;" + item.Name;
                        node.RowType = ReportRowType.DataRow;                                                
                        node.CurAmount1 = item.CurAmount1;
                        node.CurAmount2 = item.CurAmount2;                                                
                        bllist.Add(node);
                    }

                    node = new BLEntry();                
                    node.Title = Resources.Report.SubTotal;
                    node.RowType = ReportRowType.NoNatureTotal;
                    // The subtotal is summed over the same filtered, ordered accounts, so it
                    // equals the sum of the rows just added.
                    node.CurAmount1 = list.Sum(c => c.CurAmount1);
                    node.CurAmount2 = list.Sum(c => c.CurAmount2);
                    bllist.Add(node);
                    bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }

                // Sales returns, then other income, follow in this fixed order, and each sub-block
                // appears only when it has at least one account.
                list = lists.Where(c => c.NONature == AccountNature.SalesReturn).OrderBy(c => c.NO);
                if (list.Count() > 0)
                {
                    foreach (ReportAccount account in list)
                    {
                        item = account;
                        node = new BLEntry();
                        node.AccountNO = item.NO;
                        node.Title = item.NO + "&nbsp;" + item.Name;
                        node.RowType = ReportRowType.DataRow;                        
                        node.CurAmount1 = item.CurAmount1;
                        node.CurAmount2 = item.CurAmount2;                        
                        bllist.Add(node);
                    }

                    node = new BLEntry();                
                    node.Title = Resources.Report.SubTotal;
                    node.RowType = ReportRowType.NoNatureTotal;
                    node.CurAmount1 = list.Sum(c => c.CurAmount1);
                    node.CurAmount2 = list.Sum(c => c.CurAmount2);
                    bllist.Add(node);
                    bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }

                list = lists.Where(c => c.NONature == AccountNature.OtherIncome).OrderBy(c => c.NO);
                if (list.Count() > 0)
                {
                    foreach (ReportAccount account in list)
                    {
                        item = account;
                        node = new BLEntry();
                        node.AccountNO = item.NO;
                        node.Title = item.NO + "&nbsp;" + item.Name;
                        node.RowType = ReportRowType.DataRow;                        
                        node.CurAmount1 = item.CurAmount1;
                        node.CurAmount2 = item.CurAmount2;                        
                        bllist.Add(node);
                    }

                    node = new BLEntry();                
                    node.Title = Resources.Report.SubTotal;
                    node.RowType = ReportRowType.NoNatureTotal;
                    node.CurAmount1 = list.Sum(c => c.CurAmount1);
                    node.CurAmount2 = list.Sum(c => c.CurAmount2);
                    bllist.Add(node);
                   
                    bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }

                node = new BLEntry();
                node.Title = "";
                node.RowType = ReportRowType.NatureTotal;
                // The section total covers all three income natures and equals the sum of the
                // subtotals above; income keeps its sign both in the profit totals and on display.
                node.CurAmount1 = gp1.Sum(c => c.CurAmount1);
                node.CurAmount2 = gp1.Sum(c => c.CurAmount2);
                dr_thisyear += node.CurAmount1;
                dr_lastyear += node.CurAmount2;

                bllist.Add(node);
                bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            }
            else
            {
                bllist.Add(new BLEntry{RowType=ReportRowType.NatureTotal
                ,Title="",CurAmount1=0,CurAmount2=0});
                bllist.Add(new BLEntry{RowType=ReportRowType.BlankRow});
            }


            node = new BLEntry();
            node.Title = Resources.Report.CostofSales;
            node.RowType = ReportRowType.Nature;
            bllist.Add(node);

            // Cost of sales groups COGS and purchases returns; both are shown with the sign
            // flipped.
            IEnumerable<ReportAccount> gp2 = lists.Where(c => c.NONature == AccountNature.COGS || c.NONature == AccountNature.PurchasesReturn);

            if (gp2.Count() > 0)
            {
                list = lists.Where(c=>c.NONature==AccountNature.COGS).OrderBy(c=>c.NO);
                if (list.Count() > 0)
                {
                    foreach (ReportAccount account in list)
                    {
                        item = account;
                        node = new BLEntry();
                        node.AccountNO = item.NO;
                        node.Title = item.NO + "&nbsp;" + item.Name;
                        node.RowType = ReportRowType.DataRow;                        
                        // A raw amount of -400 is written as 400 here and in the subtotal, which
                        // negates the raw sum the same way.
                        node.CurAmount1 = -item.CurAmount1;
                        node.CurAmount2 = -item.CurAmount2;
                        bllist.Add(node);
                    }

                    node = new BLEntry();                
                    node.Title = Resources.Report.SubTotal;
                    node.RowType = ReportRowType.NoNatureTotal;
                    node.CurAmount1 = -list.Sum(c => c.CurAmount1);
                    node.CurAmount2 = -list.Sum(c => c.CurAmount2);
                    bllist.Add(node);
                    bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }

                list = lists.Where(c => c.NONature == AccountNature.PurchasesReturn).OrderBy(c => c.NO);
                if (list.Count() > 0)
                {
                    foreach (ReportAccount account in list)
                    {
                        item = account;
                        node = new BLEntry();
                        node.AccountNO = item.NO;
                        node.Title = item.NO + "&nbsp;" + item.Name;
                        node.RowType = ReportRowType.DataRow;                        
                        node.CurAmount1 = -item.CurAmount1;
                        node.CurAmount2 = -item.CurAmount2;                        
                        bllist.Add(node);
                    }

                    node = new BLEntry();                
                    node.Title = Resources.Report.SubTotal;
                    node.RowType = ReportRowType.NoNatureTotal;
                    node.CurAmount1 = -list.Sum(c => c.CurAmount1);
                    node.CurAmount2 = -list.Sum(c => c.CurAmount2);
                    bllist.Add(node);
                    bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }

                node = new BLEntry();
                node.Title = "";
                node.RowType = ReportRowType.NatureTotal;
                // The raw sums are added to the profit totals before the display values are
                // negated; swapping these steps would reverse the cost's effect on gross profit.
                // For example, income 1000 and raw COGS -400 give gross profit 1000 + (-400) =
                // 600, while the row shows 400.
                node.CurAmount1 = gp2.Sum(c => c.CurAmount1);
                node.CurAmount2 = gp2.Sum(c => c.CurAmount2);
                dr_thisyear += node.CurAmount1;
                dr_lastyear += node.CurAmount2;
                node.CurAmount1 = -node.CurAmount1;
                node.CurAmount2 = -node.CurAmount2;
                // Unlike the other sections, no blank row follows here. The unconditional one
                // added next supplies it, so there is one blank row before Gross Profit when costs
                // are present and two when they are not.
                bllist.Add(node);
            }
            else
            {
                bllist.Add(new BLEntry{RowType=ReportRowType.NatureTotal
                ,Title="",CurAmount1=0,CurAmount2=0});
                bllist.Add(new BLEntry{RowType=ReportRowType.BlankRow});
            }

            bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });

            node = new BLEntry();
            node.Title = Resources.Report.GrossProfit;
            node.RowType = ReportRowType.NatureTotal;
            // Gross profit is income plus raw cost of sales; dr_thisyear keeps accumulating
            // through the expense section to become net profit.
            node.CurAmount1 = dr_thisyear;
            node.CurAmount2 = dr_lastyear;
            bllist.Add(node);
            bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });

            node = new BLEntry();
            node.Title = Resources.Report.Expenses;
            node.RowType = ReportRowType.Nature;
            bllist.Add(node);

            // The expense section covers general expenses, bad-debt provision and other expenses,
            // in that order, all shown with the sign flipped like costs.
            IEnumerable<ReportAccount> gp3 = lists.Where(c => c.NONature == AccountNature.Expenses
                || c.NONature == AccountNature.ProvisionForBadDebt
                || c.NONature == AccountNature.OtherExpenses);

            if (gp3.Count() > 0)
            {
                list = lists.Where(c => c.NONature == AccountNature.Expenses).OrderBy(c=>c.NO);
                if (list.Count() > 0)
                {
                    foreach (ReportAccount account in list)
                    {
                        item = account;
                        node = new BLEntry();
                        node.AccountNO = item.NO;
                        node.Title = item.NO + "&nbsp;" + item.Name;
                        node.RowType = ReportRowType.DataRow;                        
                        // The same negation as for costs: the display value is the opposite of the
                        // raw account amount.
                        node.CurAmount1 = -item.CurAmount1;
                        node.CurAmount2 = -item.CurAmount2;
                        bllist.Add(node);
                    }

                    node = new BLEntry();                
                    node.Title = Resources.Report.SubTotal;
                    node.RowType = ReportRowType.NoNatureTotal;
                    node.CurAmount1 = -list.Sum(c => c.CurAmount1);
                    node.CurAmount2 = -list.Sum(c => c.CurAmount2);
                    bllist.Add(node);
                    bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }

                list = lists.Where(c => c.NONature == AccountNature.ProvisionForBadDebt).OrderBy(c => c.NO);
                if (list.Count() > 0)
                {
                    foreach (ReportAccount account in list)
                    {
                        item = account;
                        node = new BLEntry();
                        node.AccountNO = item.NO;
                        node.Title = item.NO + "&nbsp;" + item.Name;
                        node.RowType = ReportRowType.DataRow;                        
                        node.CurAmount1 = -item.CurAmount1;
                        node.CurAmount2 = -item.CurAmount2;                        
                        bllist.Add(node);
                    }

                    node = new BLEntry();                
                    node.Title = Resources.Report.SubTotal;
                    node.RowType = ReportRowType.NoNatureTotal;
                    node.CurAmount1 = -list.Sum(c => c.CurAmount1);
                    node.CurAmount2 = -list.Sum(c => c.CurAmount2);
                    bllist.Add(node);
                    bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }

                list = lists.Where(c => c.NONature == AccountNature.OtherExpenses).OrderBy(c => c.NO);
                if (list.Count() > 0)
                {
                    foreach (ReportAccount account in list)
                    {
                        item = account;
                        node = new BLEntry();
                        node.AccountNO = item.NO;
                        node.Title = item.NO + "&nbsp;" + item.Name;
                        node.RowType = ReportRowType.DataRow;                        
                        node.CurAmount1 = -item.CurAmount1;
                        node.CurAmount2 = -item.CurAmount2;
                        bllist.Add(node);
                    }

                    node = new BLEntry();                
                    node.Title = Resources.Report.SubTotal;
                    node.RowType = ReportRowType.NoNatureTotal;
                    node.CurAmount1 = -list.Sum(c => c.CurAmount1);
                    node.CurAmount2 = -list.Sum(c => c.CurAmount2);
                    bllist.Add(node);
                    bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }

                node = new BLEntry();
                node.Title = "";
                node.RowType = ReportRowType.NatureTotal;
                // Same order as for costs: add the raw sum to the running total, then negate for
                // display. Continuing the example, raw expenses of -100 show as 100 and take net
                // profit to 600 + (-100) = 500.
                node.CurAmount1 = gp3.Sum(c => c.CurAmount1);
                node.CurAmount2 = gp3.Sum(c => c.CurAmount2);
                dr_thisyear += node.CurAmount1;
                dr_lastyear += node.CurAmount2;
                node.CurAmount1 = -node.CurAmount1;
                node.CurAmount2 = -node.CurAmount2;
                bllist.Add(node);
                bllist.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            }
            else
            {
                bllist.Add(new BLEntry{RowType=ReportRowType.NatureTotal
                ,Title="",CurAmount1=0,CurAmount2=0});
                bllist.Add(new BLEntry{RowType=ReportRowType.BlankRow});
            }

            // Net profit is the last row, with no blank row after it, and equals the sum of the
            // raw amounts of all eight natures.
            node = new BLEntry();
            node.Title = Resources.Report.NetProfit;
            node.RowType = ReportRowType.NatureTotal;
            node.CurAmount1 = dr_thisyear;
            node.CurAmount2 = dr_lastyear;
            bllist.Add(node);

            return bllist;
        }
    }
}
