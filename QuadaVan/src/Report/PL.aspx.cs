/*
 * Builds a profit-and-loss statement page for the account book held in the session. Page_Load
 * resolves its services from the container and fills Model with the company name, a date range
 * from the query string and the system currency. It then passes the per-account rows from the
 * report service to GetPL. GetPL turns those rows into an ordered list of display rows for income,
 * cost of sales and expenses: a header, account rows grouped by nature, subtotals, a section total
 * and blank spacer rows, then gross profit and net profit rows. Two amount columns are carried
 * side by side throughout, and cost and expense figures are sign-flipped for display, while the
 * profit rows sum the unflipped values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Unity;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.WebHelper.ViewModels;
using Zero.Core.Infrastructure;

namespace QuadaVan.Report
{
    public partial class PL : BasePage
    {
        /// <summary>
        /// These service fields are assigned only inside Page_Load, so they stay null until it runs
        /// and must not be used earlier in the page life cycle.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        /// <summary>
        /// Model is created with the page and filled by Page_Load: company name, date range, system
        /// currency and the row list built by GetPL.
        /// </summary>
        protected ReportModel Model = new ReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {

            // Concrete service types are resolved from the container on every request, and
            // commonInformation has to come first because every later lookup needs the account
            // book ID it returns.
            this.commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            this.accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            this.currencyService = Helper.getContainer().Resolve<CurrencyService>();
            this.reportService = Helper.getContainer().Resolve<ReportService>();
            this.accountService = Helper.getContainer().Resolve<AccountService>();
            this.systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            long accountBookID = commonInformation.GetSessionIDAB();
            // The account book lookup is dereferenced directly, so the session ID must match an
            // existing book or reading Name throws a NullReferenceException.
            Model.CompanyName = accountBookService.GetAccountBookByIDAB(accountBookID).Name;
            Model.DateFrom = RequestQueryStringHelper.GetDateTime("DateFrom", DateTime.Now);
            Model.DateTo = RequestQueryStringHelper.GetDateTime("DateTo", DateTime.Now);
            Model.Cur = currencyService.GetSystemCurrency(accountBookID).Cur;
            // The raw rows from reportService.GetPL are only regrouped and re-signed here; all
            // account amounts come from that service.
            Model.list = GetPL(reportService.GetPL(accountBookID, Model.DateFrom, Model.DateTo));
        }

        #region 利润表
        /// <summary>
        /// The result is a flat, ordered row list whose RowType (Nature, DataRow, NoNatureTotal,
        /// NatureTotal, BlankRow) tells the page how to draw each row, so the order rows are added
        /// in is the order they appear. A null input throws ArgumentNullException at the first
        /// Where call.
        /// </summary>
        private List<BLEntry> GetPL(List<Zero.Core.Model.ReportAccount> lists)
        {
            // GrossProfit and GrossProfit1 accumulate the first and second amount columns of raw
            // section totals. They are copied into the gross profit row after revenue and cost are
            // added, and they keep growing with expenses so the same variables later give net
            // profit.
            decimal GrossProfit = 0;
            decimal GrossProfit1 = 0;
            List<BLEntry> list = new List<BLEntry>();
            BLEntry BL = null;

            //营业收入
            BL = new BLEntry();
            BL.Title = Resources.Report.Invoicing;
            BL.RowType = ReportRowType.Nature;
            list.Add(BL);

            // Where returns a deferred query, so each Count, Sum and foreach below enumerates
            // lists again. r is the union of the three income natures, and its total equals the
            // sum of the three subtotals.
            var r = lists.Where(c => c.NONature == AccountNature.Revenue || c.NONature == AccountNature.SalesReturn || c.NONature == AccountNature.OtherIncome);
            // When none of the three natures has rows, the else branch still writes a zero section
            // total and a blank row, so the section layout stays the same.
            if (r.Count() > 0)
            {
                // Each nature is a separate sub-block ordered by account number, and a nature with
                // no rows adds nothing, not even a subtotal or spacer.
                var v0 = lists.Where(c => c.NONature == AccountNature.Revenue).OrderBy(c => c.NO);
                if (v0.Count() > 0)
                {
                    foreach (var o in v0)
                    {
                        BL = new BLEntry();
                        BL.AccountNO = o.NO;
                        // The title puts the HTML entity &nbsp; between number and name, so it
                        // shows as a space only where the title is rendered as HTML.
                        BL.Title = o.NO + "&nbsp;" + o.Name;
                        BL.RowType = ReportRowType.DataRow;
                        BL.CurAmount1 = o.CurAmount1;
                        BL.CurAmount2 = o.CurAmount2;
                        list.Add(BL);
                    }
                    BL = new BLEntry();
                    BL.Title = Resources.Report.SubTotal;
                    BL.RowType = ReportRowType.NoNatureTotal;
                    BL.CurAmount1 = v0.Sum(c => c.CurAmount1);
                    BL.CurAmount2 = v0.Sum(c => c.CurAmount2);
                    list.Add(BL);
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
                var v1 = lists.Where(c => c.NONature == AccountNature.SalesReturn).OrderBy(c => c.NO);
                if (v1.Count() > 0)
                {
                    foreach (var o in v1)
                    {
                        BL = new BLEntry();
                        BL.AccountNO = o.NO;
                        BL.Title = o.NO + "&nbsp;" + o.Name;
                        BL.RowType = ReportRowType.DataRow;
                        BL.CurAmount1 = o.CurAmount1;
                        BL.CurAmount2 = o.CurAmount2;
                        list.Add(BL);
                    }
                    BL = new BLEntry();
                    BL.Title = Resources.Report.SubTotal;
                    BL.RowType = ReportRowType.NoNatureTotal;
                    BL.CurAmount1 = v1.Sum(c => c.CurAmount1);
                    BL.CurAmount2 = v1.Sum(c => c.CurAmount2);
                    list.Add(BL);
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
                var v2 = lists.Where(c => c.NONature == AccountNature.OtherIncome).OrderBy(c => c.NO);
                if (v2.Count() > 0)
                {
                    foreach (var o in v2)
                    {
                        BL = new BLEntry();
                        BL.AccountNO = o.NO;
                        BL.Title = o.NO + "&nbsp;" + o.Name;
                        BL.RowType = ReportRowType.DataRow;
                        BL.CurAmount1 = o.CurAmount1;
                        BL.CurAmount2 = o.CurAmount2;
                        list.Add(BL);
                    }
                    BL = new BLEntry();
                    BL.Title = Resources.Report.SubTotal;
                    BL.RowType = ReportRowType.NoNatureTotal;
                    BL.CurAmount1 = v2.Sum(c => c.CurAmount1);
                    BL.CurAmount2 = v2.Sum(c => c.CurAmount2);
                    list.Add(BL);
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
                // The section total has an empty title and is summed over r, not over the subtotal
                // rows.
                BL = new BLEntry();
                BL.Title = "";
                BL.RowType = ReportRowType.NatureTotal;
                BL.CurAmount1 = r.Sum(c => c.CurAmount1);
                BL.CurAmount2 = r.Sum(c => c.CurAmount2);
                // Income totals go into the profit accumulators with their raw sign.
                GrossProfit += BL.CurAmount1;
                GrossProfit1 += BL.CurAmount2;
                list.Add(BL);
                list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            }
            else
            {
                list.Add(new BLEntry { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0 });
                list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            }

            //营业成本
            BL = new BLEntry();
            BL.Title = Resources.Report.CostofSales;
            BL.RowType = ReportRowType.Nature;
            list.Add(BL);

            // Cost of sales covers COGS and purchases returns, built the same way as income, but
            // every displayed amount is negated.
            var p = lists.Where(c => c.NONature == AccountNature.COGS || c.NONature == AccountNature.PurchasesReturn);
            if (p.Count() > 0)
            {
                var v0 = lists.Where(c => c.NONature == AccountNature.COGS).OrderBy(c => c.NO);
                if (v0.Count() > 0)
                {
                    foreach (var o in v0)
                    {
                        BL = new BLEntry();
                        BL.AccountNO = o.NO;
                        BL.Title = o.NO + "&nbsp;" + o.Name;
                        BL.RowType = ReportRowType.DataRow;
                        // Only the displayed value is negated; o itself is not changed, so the
                        // section total below still sums raw values.
                        BL.CurAmount1 = -o.CurAmount1;
                        BL.CurAmount2 = -o.CurAmount2;
                        list.Add(BL);
                    }
                    BL = new BLEntry();
                    BL.Title = Resources.Report.SubTotal;
                    BL.RowType = ReportRowType.NoNatureTotal;
                    BL.CurAmount1 = -v0.Sum(c => c.CurAmount1);
                    BL.CurAmount2 = -v0.Sum(c => c.CurAmount2);
                    list.Add(BL);
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
                var v1 = lists.Where(c => c.NONature == AccountNature.PurchasesReturn).OrderBy(c => c.NO);
                if (v1.Count() > 0)
                {
                    foreach (var o in v1)
                    {
                        BL = new BLEntry();
                        BL.AccountNO = o.NO;
                        BL.Title = o.NO + "&nbsp;" + o.Name;
                        BL.RowType = ReportRowType.DataRow;
                        BL.CurAmount1 = -o.CurAmount1;
                        BL.CurAmount2 = -o.CurAmount2;
                        list.Add(BL);
                    }
                    BL = new BLEntry();
                    BL.Title = Resources.Report.SubTotal;
                    BL.RowType = ReportRowType.NoNatureTotal;
                    BL.CurAmount1 = -v1.Sum(c => c.CurAmount1);
                    BL.CurAmount2 = -v1.Sum(c => c.CurAmount2);
                    list.Add(BL);
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
                BL = new BLEntry();
                BL.Title = "";
                BL.RowType = ReportRowType.NatureTotal;
                // p's raw sums go into the profit accumulators before negation. For example, with
                // raw income 1000 and raw cost -600, gross profit becomes 400 and the cost total
                // shows as 600.
                BL.CurAmount1 = p.Sum(c => c.CurAmount1);
                BL.CurAmount2 = p.Sum(c => c.CurAmount2);
                GrossProfit += BL.CurAmount1;
                GrossProfit1 += BL.CurAmount2;
                // Negation comes after accumulation; swapping these steps would subtract cost from
                // profit with the wrong sign.
                BL.CurAmount1 = -BL.CurAmount1;
                BL.CurAmount2 = -BL.CurAmount2;
                list.Add(BL);
            }
            else
            {
                list.Add(new BLEntry { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0 });
                list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            }

            list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            BL = new BLEntry();
            // decimal is a value type, so this row keeps the income-plus-cost figure even though
            // the accumulators change again in the expenses section.
            BL.Title = Resources.Report.GrossProfit;
            BL.RowType = ReportRowType.NatureTotal;
            BL.CurAmount1 = GrossProfit;
            BL.CurAmount2 = GrossProfit1;
            list.Add(BL);
            list.Add(new BLEntry { RowType = ReportRowType.BlankRow });

            //费用
            BL = new BLEntry();
            BL.Title = Resources.Report.Expenses;
            BL.RowType = ReportRowType.Nature;
            list.Add(BL);

            // Expenses combine three natures (general expenses, bad-debt provision, other
            // expenses) and use the same negate-for-display rule as cost of sales.
            var c2 = lists.Where(c => c.NONature == AccountNature.Expenses || c.NONature == AccountNature.ProvisionForBadDebt || c.NONature == AccountNature.OtherExpenses);
            if (c2.Count() > 0)
            {
                var v0 = lists.Where(c => c.NONature == AccountNature.Expenses).OrderBy(c => c.NO);
                if (v0.Count() > 0)
                {
                    foreach (var o in v0)
                    {
                        BL = new BLEntry();
                        BL.AccountNO = o.NO;
                        BL.Title = o.NO + "&nbsp;" + o.Name;
                        BL.RowType = ReportRowType.DataRow;
                        // Each expense account is shown with its sign flipped, and the same flip
                        // applies to the subtotal of each nature.
                        BL.CurAmount1 = -o.CurAmount1;
                        BL.CurAmount2 = -o.CurAmount2;
                        list.Add(BL);
                    }
                    BL = new BLEntry();
                    BL.Title = Resources.Report.SubTotal;
                    BL.RowType = ReportRowType.NoNatureTotal;
                    BL.CurAmount1 = -v0.Sum(c => c.CurAmount1);
                    BL.CurAmount2 = -v0.Sum(c => c.CurAmount2);
                    list.Add(BL);
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
                var v1 = lists.Where(c => c.NONature == AccountNature.ProvisionForBadDebt).OrderBy(c => c.NO);
                if (v1.Count() > 0)
                {
                    foreach (var o in v1)
                    {
                        BL = new BLEntry();
                        BL.AccountNO = o.NO;
                        BL.Title = o.NO + "&nbsp;" + o.Name;
                        BL.RowType = ReportRowType.DataRow;
                        BL.CurAmount1 = -o.CurAmount1;
                        BL.CurAmount2 = -o.CurAmount2;
                        list.Add(BL);
                    }
                    BL = new BLEntry();
                    BL.Title = Resources.Report.SubTotal;
                    BL.RowType = ReportRowType.NoNatureTotal;
                    BL.CurAmount1 = -v1.Sum(c => c.CurAmount1);
                    BL.CurAmount2 = -v1.Sum(c => c.CurAmount2);
                    list.Add(BL);
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
                var v2 = lists.Where(c => c.NONature == AccountNature.OtherExpenses).OrderBy(c => c.NO);
                if (v2.Count() > 0)
                {
                    foreach (var o in v2)
                    {
                        BL = new BLEntry();
                        BL.AccountNO = o.NO;
                        BL.Title = o.NO + "&nbsp;" + o.Name;
                        BL.RowType = ReportRowType.DataRow;
                        BL.CurAmount1 = -o.CurAmount1;
                        BL.CurAmount2 = -o.CurAmount2;
                        list.Add(BL);
                    }
                    BL = new BLEntry();
                    BL.Title = Resources.Report.SubTotal;
                    BL.RowType = ReportRowType.NoNatureTotal;
                    BL.CurAmount1 = -v2.Sum(c => c.CurAmount1);
                    BL.CurAmount2 = -v2.Sum(c => c.CurAmount2);
                    list.Add(BL);
                    list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
                }
                BL = new BLEntry();
                BL.Title = "";
                BL.RowType = ReportRowType.NatureTotal;
                // c2's raw sums are added to the accumulators before being negated for display,
                // exactly as in the cost section.
                BL.CurAmount1 = c2.Sum(c => c.CurAmount1);
                BL.CurAmount2 = c2.Sum(c => c.CurAmount2);
                GrossProfit += BL.CurAmount1;
                GrossProfit1 += BL.CurAmount2;
                BL.CurAmount1 = -BL.CurAmount1;
                BL.CurAmount2 = -BL.CurAmount2;
                list.Add(BL);
                list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            }
            else
            {
                // An empty expense section gives a zero total, so net profit then equals gross
                // profit.
                list.Add(new BLEntry { RowType = ReportRowType.NatureTotal, Title = "", CurAmount1 = 0, CurAmount2 = 0 });
                list.Add(new BLEntry { RowType = ReportRowType.BlankRow });
            }

            BL = new BLEntry();
            // Net profit is the raw sum of all eight natures in both columns. Continuing the
            // example, raw expenses of -150 give 1000 - 600 - 150 = 250.
            BL.Title = Resources.Report.NetProfit;
            BL.RowType = ReportRowType.NatureTotal;
            BL.CurAmount1 = GrossProfit;
            BL.CurAmount2 = GrossProfit1;
            list.Add(BL);
            // The list always ends with the net profit row, and it always holds at least the three
            // headers, three section totals, gross profit and net profit.
            return list;
        }
        #endregion
    }
}
