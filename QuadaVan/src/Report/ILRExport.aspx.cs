/*
 * Builds an inventory level CSV for the session's account book and sends it as a download.
 * Page_Load resolves its services, reads the date range and the item, category and location
 * filters from the request, and loads the flow entries through GetFlowReport. The entries are
 * grouped by location, then category, then item number. Each item gets an opening balance row, one
 * row per transaction in the range and a value line. Item values roll up into category and
 * location subtotals and one closing grand total, and the finished text goes to Helper.ExportFile.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Data;
using System.Linq.Expressions;

using Unity;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.WebHelper.ViewModels;
using Zero.Core.Model;
using Zero.Core.Infrastructure;

namespace QuadaVan.Report
{
    /// <summary>
    /// Inventory Level Report
    /// </summary>
    public partial class ILRExport : BasePage
    {
        /// <summary>
        /// Filled at the start of each Page_Load by resolving concrete service classes from the
        /// container; no other member of this class assigns them.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        /// <summary>
        /// Holds the header data and the full entry list, which each grouping pass below filters
        /// again.
        /// </summary>
        protected FlowReportModel Model = new FlowReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Resolution has to come first because every later step calls these services,
            // beginning with the session value read below.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            string filename = "Inventory Level Report";

            StringBuilder sb = new StringBuilder();

            // Every service call below is scoped by this value, so the CSV covers only the current
            // session's account book.
            long userID = commonInformation.GetSessionIDAB();
            Model.Cur = currencyService.GetSystemCurrency(userID).Cur;
            Model.Title = Resources.Report.ILR;
            Model.Company = accountBookService.GetAccountBookByIDAB(userID);
            // DateTime.MinValue and DateTime.MaxValue are the fallbacks given to RequestHelper, so
            // a missing bound leaves that end of the range open.
            Model.from = RequestHelper.GetDateTime("DateFrom", DateTime.MinValue);
            Model.To = RequestHelper.GetDateTime("DateTo", DateTime.MaxValue);

            // The four filter strings default to empty. The opening balances below are built only
            // from entries in this list dated before Model.from.
            Model.Entries = reportService.GetFlowReport(userID, Model.from, Model.To
                                                        , RequestHelper.GetString("InvFrom", "")
                                                        , RequestHelper.GetString("InvTo", "")
                                                        , RequestHelper.GetString("category", "")
                                                        , RequestHelper.GetString("location", ""));
            Model.CostRule = RequestHelper.GetString("ddlCost", "All");

            // The header block is the company name, the title and the date range, each followed by
            // line feeds. It is written even when no entries come back.
            sb.Append(accountBookService.GetAccountBookByIDAB(userID).Name);
            sb.Append("\n");
            sb.Append("\n");
            sb.Append(Model.Title);
            sb.Append("\n");
            sb.Append("\n");
            sb.Append(Model.from.ToShortDateString() + " - " + Model.To.ToShortDateString());
            sb.Append("\n");

            // With no entries, the file holds only the header block.
            if (Model.Entries.Count > 0)
            {
                #region 统计
                // The _i, _f and _l prefixes keep three parallel totals at item, category,
                // location and report level. Each bool flag records whether its level produced any
                // item total, so empty groups add nothing to the level above.
                decimal _iTotal = 0;
                decimal _fTotal = 0;
                decimal _lTotal = 0;
                bool _isLocationTotal = false;
                decimal _iTotalQtyinLoca = 0;     //location小计
                decimal _fTotalQtyinLoca = 0;
                decimal _lTotalQtyinLoca = 0;
                bool _isCategoryTotal = false;
                decimal _iTotalQtyofCat = 0;      //catego小计
                decimal _fTotalQtyofCat = 0;
                decimal _lTotalQtyofCat = 0;
                bool _isItemTotal = false;
                decimal _qty;
                decimal _iValueTotal, _fValueTotal, _lValueTotal;
                bool hasEntries;
                bool isTitleDone;
                decimal pur, sum, amt;
                decimal mostRecentVal;
                decimal openingUnitCost;
                FlowReportEntry latestInRecord;
                string billTypeName = "";
                DateTime fromDate = Model.from;

                // Sorting before Distinct is what puts the location sections in ascending order;
                // the same pattern orders categories and item numbers inside each location.
                var locations = Model.Entries.OrderBy(c => c.Location)
                    .Select(c => c.Location).Distinct();

                foreach (var entryLoca in locations)
                {
                    sb.Append(Helper.CsvField(string.Format(" " + Resources.Report.Location + " - {0}", entryLoca)));
                    sb.Append("\n");
                    // Location accumulators, and the category ones further in, are reset on
                    // entering each group, so subtotals never carry over between groups.
                    _iTotalQtyinLoca = 0;
                    _fTotalQtyinLoca = 0;
                    _lTotalQtyinLoca = 0;
                    _isCategoryTotal = false;
                    // Categories come only from entries at the current location, so a category
                    // appears once under every location that holds it.
                    foreach (var entryCate in Model.Entries.Where(c => c.Location == entryLoca).OrderBy(c => c.Category).Select(c => c.Category).Distinct())
                    {
                        sb.Append(Helper.CsvField(string.Format(" " + Resources.Report.Category + " - {0}", entryCate)));
                        sb.Append("\n");
                        _iTotalQtyofCat = 0;
                        _fTotalQtyofCat = 0;
                        _lTotalQtyofCat = 0;
                        _isItemTotal = false;
                        // For each item, the opening quantity and values are sums over entries
                        // dated before fromDate, with InOut acting as a sign. For example, an in
                        // of 10 and an out of 4 before the range give an opening quantity of 6.
                        foreach (var entryInv in Model.Entries.Where(c => c.Location == entryLoca && c.Category == entryCate)
                            .OrderBy(c => c.InvNo).Select(c => c.InvNo).Distinct())
                        {
                            /*Applied on: Av Cost, FIFO Cost, LIFO Cost*/
                            _qty = Model.Entries.Where(c => c.Location == entryLoca && c.Category == entryCate
                                && c.InvNo == entryInv
                                && c.Date < fromDate).Sum(c => c.Qty * c.InOut);

                            /*Applies on: Av Cost*/
                            _iValueTotal = Model.Entries.Where(c => c.Location == entryLoca && c.Category == entryCate
                                && c.InvNo == entryInv
                                && c.Date < fromDate).Sum(c => c.Cost * c.InOut);

                            /*Applies on: FIFO Cost*/
                            _fValueTotal = Model.Entries.Where(c => c.Location == entryLoca && c.Category == entryCate
                                && c.InvNo == entryInv
                                && c.Date < fromDate).Sum(c => c.CostFIFO * c.InOut);

                            /*Applies on: LIFO Cost*/
                            _lValueTotal = Model.Entries.Where(c => c.Location == entryLoca && c.Category == entryCate
                                && c.InvNo == entryInv
                                && c.Date < fromDate).Sum(c => c.CostLIFO * c.InOut);

                            /*计算期初单位成本*/
                            openingUnitCost = 0;
                            // The opening unit cost comes from the latest incoming entry before
                            // the range; on the same date the higher BillInvEntryID wins. If there
                            // is none, the cost stays 0, so the opening value is 0 even when the
                            // quantity is not.
                            latestInRecord = Model.Entries.Where(c => c.Location == entryLoca && c.Category == entryCate
                                   && c.InvNo == entryInv
                                   && c.Date < fromDate && c.InOut == 1).OrderByDescending(c => c.Date).ThenByDescending(c => c.BillInvEntryID).FirstOrDefault();
                            if (latestInRecord != null)
                            {
                                openingUnitCost = latestInRecord.UnitCost;
                            }
                            // mostRecentVal starts at the rounded opening cost and is replaced by
                            // the cost of each incoming entry in the range. The item total
                            // therefore uses the last known incoming unit cost.
                            mostRecentVal = Math.Round(openingUnitCost, 2);

                            /*展示一个inv no的交易序列明细表*/
                            var entries = Model.Entries.Where(c => c.Location == entryLoca && c.Category == entryCate
                                   && c.InvNo == entryInv
                                   && c.Date >= fromDate)
                                   .OrderBy(c => c.Date).ThenBy(c => c.BillInvEntryID);

                            // isTitleDone is true while the header and opening rows are still
                            // unwritten; hasEntries tells whether any in-range entry was seen.
                            isTitleDone = true;
                            hasEntries = false;

                            foreach (var inventoryLocationHistory in entries)
                            {
                                hasEntries = true;

                                // Header and opening rows are written on the first in-range entry.
                                // An item that has only an opening balance therefore gets just its
                                // total line.
                                if (isTitleDone)//Print Item Code, Item Description and Opening Balance
                                {
                                    // Header cells are quoted because they contain line breaks,
                                    // which gives two-line column titles; the second line of the
                                    // last unit price cell is the system currency.
                                    sb.AppendFormat(Resources.Report.ItemCode + "," + Resources.Report.ItemDesc + "," + Resources.Report.RefNo + "," + Resources.Report.Date + ",\"" + Resources.Report.Currency + "\n" + Resources.Report.Code + "\",\"" + Resources.Report.Currency + "\n" + Resources.Report.UnitPrice + "\",\"" + Resources.Report.UnitPrice + "\n{0}\"," + Resources.Report.Quantities + "," + Resources.Report.TotalVal + "," + Resources.Report.InvLvl + ",", Model.Cur);
                                    sb.Append("\n");
                                    // This second header line puts NetQties and Level in the tenth
                                    // and eleventh columns, where each data row holds the running
                                    // quantity and that quantity less MinQty.
                                    sb.AppendFormat(",,,,,,,,," + Resources.Report.NetQties + "," + Resources.Report.Level, Model.Cur);
                                    sb.Append("\n");
                                    // The opening row holds item code and name, the bf label, the
                                    // from date and two empty currency cells. Then come the
                                    // opening unit cost, quantity and value, the quantity again
                                    // and the quantity less MinQty. Example: 6 at 2.50 with MinQty
                                    // 2 gives 2.50,6,15.00,6,4.
                                    sb.AppendFormat("{0},{1}," + Resources.Report.bf + ",{2},,,{5},{3},{6},{3},{4}\n", Helper.CsvField(inventoryLocationHistory.InvNo), Helper.CsvField(inventoryLocationHistory.InvName), fromDate.ToShortDateString(),
                                        Math.Round(_qty, 2), Math.Round(_qty - inventoryLocationHistory.MinQty, 2), Math.Round(openingUnitCost, 2), Math.Round(openingUnitCost * _qty, 2));
                                    isTitleDone = false;
                                }

                                // pur, sum and amt are margins as a percentage of Amount, measured
                                // against Cost, CostFIFO and CostLIFO. They are reset per row and
                                // set only for outgoing entries; Amount 200 with Cost 150 gives
                                // 25.
                                pur = 0;
                                sum = 0;
                                amt = 0;

                                if (inventoryLocationHistory.InOut == -1)
                                {
                                    // The zero check avoids a decimal DivideByZeroException;
                                    // outgoing rows with no amount keep 0 margins.
                                    if (inventoryLocationHistory.Amount != 0)
                                    {
                                        pur = (inventoryLocationHistory.Amount - inventoryLocationHistory.Cost) / inventoryLocationHistory.Amount * 100;
                                        sum = (inventoryLocationHistory.Amount - inventoryLocationHistory.CostFIFO) / inventoryLocationHistory.Amount * 100;
                                        amt = (inventoryLocationHistory.Amount - inventoryLocationHistory.CostLIFO) / inventoryLocationHistory.Amount * 100;
                                    }
                                }

                                // Running totals advance by each in-range entry times its sign, so
                                // _qty becomes the quantity shown on this row and later on the
                                // item total line.
                                _iValueTotal += inventoryLocationHistory.CostLIFO * inventoryLocationHistory.InOut;
                                _fValueTotal += inventoryLocationHistory.CostFIFO * inventoryLocationHistory.InOut;
                                _lValueTotal += inventoryLocationHistory.CostLIFO * inventoryLocationHistory.InOut;
                                _qty += inventoryLocationHistory.Qty * inventoryLocationHistory.InOut;
                                // The label is cleared per row, so a bill type with no label
                                // leaves its column empty.
                                billTypeName = "";

                                // Payments and receipts are labelled as returns. Invoices and
                                // purchases get a consignment label only when the location
                                // contains ConsignOut or IsConsignment is 1; otherwise they stay
                                // blank.
                                switch (inventoryLocationHistory.BillType)
                                {
                                    case BusinessType.Payment:
                                        billTypeName = Resources.Report.PurRtn;
                                        break;
                                    case BusinessType.Receipt:
                                        billTypeName = Resources.Report.SalesRtn;
                                        break;
                                    case BusinessType.Invoice:
                                        if (inventoryLocationHistory.Location.Contains(CommonConstString.ConsignOut))
                                        {
                                            billTypeName = Resources.Report.ConsignOutSales;
                                        }
                                        else
                                        {
                                            if (inventoryLocationHistory.IsConsignment == 1)
                                            {
                                                billTypeName = Resources.Report.ConsignInSales;
                                            }
                                        }
                                        break;
                                    case BusinessType.Purchase:
                                        if (inventoryLocationHistory.Location.Contains(CommonConstString.ConsignOut))
                                        {
                                            billTypeName = Resources.Report.ConsignOut;
                                        }
                                        else
                                        {
                                            if (inventoryLocationHistory.IsConsignment == 1)
                                            {
                                                billTypeName = Resources.Report.ConsignIn;
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }

                                // Each transaction row leaves the item code column empty. It
                                // writes the type label, bill number, date, currency with rate,
                                // price and price times rate, then the signed quantity and signed
                                // amount. Last come the running quantity and that quantity less
                                // MinQty, all rounded to 2 places; price 10 at rate 1.5 shows 15.
                                sb.AppendFormat("," + billTypeName + ",{0},{1},{13}({14}),{15},{2},{3},{4},{8},{9}"
                                    , Helper.CsvField(inventoryLocationHistory.BillNO)
                                    , inventoryLocationHistory.Date.ToShortDateString()
                                    , Math.Round(inventoryLocationHistory.Price * inventoryLocationHistory.Rate, 2)
                                    , Math.Round(inventoryLocationHistory.Qty * inventoryLocationHistory.InOut, 2)
                                    , Math.Round(inventoryLocationHistory.Amount * inventoryLocationHistory.InOut, 2)
                                    , inventoryLocationHistory.BillType == BusinessType.Invoice ? "" : Math.Round(inventoryLocationHistory.UnitCost, 2).ToString()
                                    , inventoryLocationHistory.BillType == BusinessType.Purchase ? "" : Math.Round(inventoryLocationHistory.UnitCostFIFO, 2).ToString()
                                    , inventoryLocationHistory.BillType == BusinessType.Purchase ? "" : Math.Round(inventoryLocationHistory.UnitCostLIFO, 2).ToString()
                                    , Math.Round(_qty, 2), Math.Round(_qty - inventoryLocationHistory.MinQty, 2)
                                    , inventoryLocationHistory.BillType == BusinessType.Purchase ? "" : Math.Round(pur, 2).ToString()
                                    , inventoryLocationHistory.BillType == BusinessType.Purchase ? "" : Math.Round(sum, 2).ToString()
                                    , inventoryLocationHistory.BillType == BusinessType.Purchase ? "" : Math.Round(amt, 2).ToString()
                                    , inventoryLocationHistory.Cur
                                    , Math.Round(inventoryLocationHistory.Rate, 2)
                                    , Math.Round(inventoryLocationHistory.Price, 2)
                                );
                                sb.Append("\n");

                                // Only incoming entries update the cost used for the item total;
                                // outgoing entries never change it.
                                if (inventoryLocationHistory.InOut == 1)
                                {
                                    mostRecentVal = Math.Round(inventoryLocationHistory.UnitCost, 2);
                                }
                            }

                            // A total is written when the item had in-range entries or a non-zero
                            // opening quantity. Example: opening 6 at 2.50, then an in of 4 at
                            // 3.00 and an out of 2, leaves _qty at 8 and mostRecentVal at 3.00, so
                            // the total is 24.00.
                            if (hasEntries || _qty != 0)
                            {
                                //Item total value = total quantity of the item at location * most recent unit cost
                                _iValueTotal = mostRecentVal * _qty;
                                sb.Append(Helper.CsvField(Resources.Report.TotalValof + " " + entryInv));
                                sb.AppendFormat(",,,,,,{0},,", Math.Round(_iValueTotal, 2));
                                sb.Append("\n");
                                sb.Append("\n");

                                // Item values feed the category accumulators, and _isItemTotal
                                // marks that this category produced at least one item total.
                                _iTotalQtyofCat += _iValueTotal;
                                _fTotalQtyofCat += _fValueTotal;
                                _lTotalQtyofCat += _lValueTotal;
                                _isItemTotal = true;
                            }
                        }
                        /*一个category的库存余额表输出完毕*/
                        if (_isItemTotal)
                        {
                            /*一个category下item放一起总计返回到location中*/
                            _iTotalQtyinLoca += _iTotalQtyofCat;
                            _fTotalQtyinLoca += _fTotalQtyofCat;
                            _lTotalQtyinLoca += _lTotalQtyofCat;
                            _isCategoryTotal = true;
                        }
                    }
                    /*一个Location下的所有category放一起，类似于location小计*/
                    if (_isCategoryTotal)
                    {
                        // _isLocationTotal is never reset, so once any location has contributed,
                        // the grand total line is written.
                        _iTotal += _iTotalQtyinLoca;
                        _fTotal += _fTotalQtyinLoca;
                        _lTotal += _lTotalQtyinLoca;
                        _isLocationTotal = true;
                    }
                }

                // Category and location subtotals are only accumulated; the single summary line
                // written is this grand total.
                if (_isLocationTotal)
                {
                    // The grand total lands in the seventh column, the same one the item total
                    // lines use.
                    sb.AppendFormat(Resources.Report.TotalValofAInv + ",,,,,,{0},,", Math.Round(_iTotal, 2));
                    sb.Append("\n");
                    sb.Append("\n");
                }
                #endregion
            }

            // The text is UTF-8 encoded and passed to Helper.ExportFile as application/CSV named
            // Inventory Level Report.csv. This runs even when the file holds only the header
            // block.
            Helper.ExportFile(Encoding.UTF8.GetBytes(sb.ToString()), "application/CSV", filename + ".csv");
        }
    }
}
