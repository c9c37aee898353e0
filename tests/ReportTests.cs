using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace QuadaVan.Tests
{
    // The report jobs over HTTP, on documents entered through the site. The tests of this class share one
    // enterprise company with the free trial started (Book): P001 2020-01-10 and P002 2020-02-10 buy 10 of item I001 at 5
    // and at 7 from supplier S001 on credit, INV001 2020-03-05 sells 12 at 10 to customer C001 on credit, INV002
    // 2020-03-20 is a cash sale of 30, EXP001 2020-03-25 a cash expense of 20, R001 2020-04-10 receives 50 of INV001;
    // INV001's salesman is the seeded SA001; the bank account 2500 takes the cash; PO001 2020-05-01 orders 15 of I001 at 6 from
    // S001 and C1 2020-05-02 takes 10 of item I002 at 3 on consignment from S001.
    public class ReportTests : IClassFixture<ReportTests.Book>
    {
        public class Book
        {
            public readonly Site Site;
            public readonly long IDAB;

            public Book()
            {
                Site = Documents.Company(out IDAB);
                Site.StartTrial();
                string bank = Documents.Account(IDAB, "2500").ToString(), supplier = Documents.Id("TBusinessEntity", IDAB, "S001").ToString();
                long item = Documents.Id("TInventory", IDAB, "I001"), customer = Documents.Id("TBusinessEntity", IDAB, "C001");
                Buy("pur", "P001", "2020-01-10", "2400", item, 10, 5, "IDBE", supplier);
                Buy("pur", "P002", "2020-02-10", "2400", item, 10, 7, "IDBE", supplier);
                long invoice = Buy("inv", "INV001", "2020-03-05", "6000", item, 12, 10, "IDBE", customer.ToString(), "IDEmp", Site.Scalar("select FIDEmp from TEmployee where FIDAB = @p0", IDAB).ToString());
                Documents.Line(Site, "inv", 1, Documents.Account(IDAB, "6000"), 30);
                Documents.Save(Site, "inv", "INV002", "2020-03-20", "IDAcctSettle", bank);
                Documents.Line(Site, "exp", 1, Documents.Account(IDAB, "8000"), 20);
                Documents.Save(Site, "exp", "EXP001", "2020-03-25", "IDAcctSettle", bank);
                Documents.Settle(Site, "recpt", customer, "R001", "2020-04-10", long.Parse(bank), invoice, 50);
                Site.GetText("/Bill/OrderEdit.aspx?type=po");
                Site.Post("/Ajax/DoBill/DoOrderAcct.ashx?oper=Add", "type", "po", "EntryID", "1", "IDAccount", Documents.Account(IDAB, "2400").ToString());
                Site.Post("/Ajax/DoBill/DoOrderInv.ashx?oper=Add", "type", "po", "entryID", "1", "entryIDAcct", "1", "idInv", item.ToString(), "qty", "15", "unit", "6");
                Documents.Answer(Site.Post("/Ajax/DoBill/SaveOrder.ashx", "type", "po", "NO", "PO001", "Date", "2020-05-01", "rate", "1", "BEName", "Supplier A"));
                Site.GetText("/Bill/InvoiceEdit.aspx?type=con");
                Buy("pur", "C1", "2020-05-02", "7000", Documents.Id("TInventory", IDAB, "I002"), 10, 3, "consign", "1", "BEName", "Supplier A");
            }

            // a credit document of one item line on the account numbered account
            private long Buy(string type, string no, string date, string account, long item, decimal qty, decimal price, params string[] fields)
            {
                Documents.Line(Site, type, 1, Documents.Account(IDAB, account), 0);
                Documents.Item(Site, type, 1, item, qty, price);
                return Documents.Save(Site, type, no, date, fields);
            }
        }

        private readonly Site site;
        private readonly long IDAB;

        public ReportTests(Book book)
        {
            site = book.Site;
            IDAB = book.IDAB;
        }

        // the page's table rows as "cell|cell|...", each cell's text with its spaces trimmed
        private static List<string> Rows(string html)
        {
            return Regex.Split(html, "<tr[^>]*>").Skip(1).Select(row => string.Join("|", Regex.Matches(row, "<t[dh][^>]*>(.*?)</t[dh]>", RegexOptions.Singleline).Cast<Match>()
                .Select(cell => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(cell.Groups[1].Value, "<[^>]+>", "")), @"\s+", " ").Trim()))).ToList();
        }

        private List<string> Rows(Site site, string path)
        {
            return Rows(site.GetText(path));
        }

        // an export's lines, after checking that it is a UTF-8 CSV with its byte-order mark
        private static List<string> Csv(Site site, string path)
        {
            var response = site.Get(path);
            Assert.Equal("application/CSV", response.Content.Headers.ContentType.MediaType);
            byte[] bytes = response.Content.ReadAsByteArrayAsync().Result;
            Assert.Equal(new byte[] { 0xef, 0xbb, 0xbf }, bytes.Take(3).ToArray());
            return System.Text.Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3).Split('\n').Select(line => line.Trim()).ToList();
        }

        // the search page's form goes to the result page
        private void Form(string search, string result)
        {
            Assert.Contains("action=\"" + result + "\"", site.GetText(search));
        }

        // the value of a choice of a search page's select (BEFrom, InvFrom, ...) that its script fills from a lookup
        private string Choice(string search, string select, string label)
        {
            string lookup = Regex.Match(search, "elements\\[\"" + select + "\"\\], \"([^\"]+)\"").Groups[1].Value;
            return Regex.Match(site.GetText(lookup), "\"label\":\"" + label + "\",[^}]*\"NO\":\"([^\"]*)\"").Groups[1].Value;
        }

        // the rows of the result page that the search page's form opens with these values
        private List<string> Submit(string search, params object[] values)
        {
            string[] fields = Site.Form(search, "search", values);
            return Rows(site, Regex.Match(search, "id=\"search\" method=\"get\" action=\"([^\"]+)\"").Groups[1].Value + "?" +
                string.Join("&", Enumerable.Range(0, fields.Length / 2).Select(i => fields[2 * i] + "=" + WebUtility.UrlEncode(fields[2 * i + 1]))));
        }

        // a row of the page's table
        private void Row(string path, string row)
        {
            Assert.Contains(row, Rows(site, path));
        }

        // the lines of a page's table (Rows) or of an export (Csv) hold each of the expected
        private static void Has(List<string> lines, params string[] expected)
        {
            foreach (string line in expected)
            {
                Assert.Contains(line, lines);
            }
        }

        private static void Gif(Site site, string path)
        {
            var response = site.Get(WebUtility.HtmlDecode(path));
            Assert.Equal("image/gif", response.Content.Headers.ContentType.MediaType);
            Assert.Equal("GIF8", System.Text.Encoding.ASCII.GetString(response.Content.ReadAsByteArrayAsync().Result, 0, 4));
        }

        private static string Image(string html, string page)
        {
            return Regex.Match(html, "src=\"(/Report/" + page + "\\.aspx[^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void EveryReportOfTheHomePageOpens()
        {
            string home = site.GetText("/Main/Index.aspx");
            List<string> links = Regex.Matches(home, "href=\"(/Report/[^\"]+)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            Assert.Equal(45, links.Count);
            foreach (string link in links)
            {
                var response = site.Get(link);
                Assert.True(response.StatusCode == HttpStatusCode.OK, link);
                Assert.DoesNotContain("Exception", response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void WithoutASubscriptionTheReportSearchesSendToTheSubscription()
        {
            long other;
            Site plain = Documents.Company(out other);
            Assert.Equal("/Main/SubscribeReport.aspx?type=Various Analysis Reports", WebUtility.UrlDecode(Site.Location(plain.Get("/Report/BL_search.aspx"))));
            Assert.Equal("/Main/SubscribeReport.aspx?type=Sales Analysis Reports", WebUtility.UrlDecode(Site.Location(plain.Get("/Report/AgingReportSearch.aspx?type=sales"))));
            Assert.Equal("/Main/SubscribeReport.aspx?type=Purchases Analysis Reports", WebUtility.UrlDecode(Site.Location(plain.Get("/Report/CommonReportSearch.aspx?type=purchaserpt"))));
            // nor do their result pages and exports, opened directly
            Assert.Equal("/Main/SubscribeReport.aspx?type=Sales Analysis Reports", WebUtility.UrlDecode(Site.Location(plain.Get("/Report/AgingReportExport.aspx?type=inv"))));
            Assert.Equal("/Main/SubscribeReport.aspx?type=Sales Analysis Reports", WebUtility.UrlDecode(Site.Location(plain.Get("/Report/SalesMonthlyStatement.aspx"))));
            foreach (string page in new[] { "FlowReport", "GRNGDN", "StocktakeReport", "StocktakeReportExport" })
            {
                Assert.Equal("/Main/SubscribeReport.aspx?type=Various Analysis Reports", WebUtility.UrlDecode(Site.Location(plain.Get("/Report/" + page + ".aspx"))));
            }
        }

        [Fact]
        public void TheBalanceSheetBalances()
        {
            Form("/Report/BL_search.aspx", "/Report/BL.aspx");
            Has(Rows(site, "/Report/BL.aspx?Date=2020-12-31"), "2500 Cash at Bank|60.00|0.00", "2100 Accounts Receivable|70.00|0.00", "2400 Inventory|120.00|0.00",
                "3100 Accounts Payable|120.00|0.00", "Net Assets (Liabilities)|130.00|0.00", "Profit (Loss) for the Year|130.00|0.00", "Total Shareholders Funds|130.00|0.00");
        }

        [Fact]
        public void TheProfitIsTheSalesLessTheCostsAndTheExportHasTheSameRows()
        {
            Form("/Report/PLSearch.aspx", "/Report/PL.aspx");
            Has(Rows(site, "/Report/PL.aspx?DateFrom=2020-01-01&DateTo=2020-12-31"), "6000 Sales|150.00|0.00", "8000 General Expenses|20.00|0.00", "Net Profit|130.00|0.00");
            Has(Csv(site, "/Report/PLExport.aspx?DateFrom=2020-01-01&DateTo=2020-12-31"), "6000 Sales,150.00,,0", "8000 General Expenses,20.00,,0", "Net Profit,130.00,,0");
        }

        [Fact]
        public void TheMonthIsMeasuredAgainstTheBudgetAndCharted()
        {
            Site.Scalar("insert into TBudget (FIDAB, FIDAcct, FYear, FMonth, FAmount) values (@p0, @p1, 2020, 1, 100)", IDAB, Documents.Account(IDAB, "6000"));
            string page = site.GetText("/Report/PL_E.aspx?year=2020&month=3");
            Assert.Contains("6000 Sales|150.00|100.00", Rows(page));
            Assert.Contains("Net Profit|130.00|100.00|", Rows(page));
            string chart = Image(page, "ChartNormal_E");
            Assert.Contains("num1=150&amp;num2=100&amp;num3=0&amp;num4=0&amp;num5=20&amp;num6=0", chart);
            Gif(site, chart);
            Gif(site, Image(page, "ChartDetail_E"));
        }

        [Fact]
        public void TheVouchersAreSummedUpByKind()
        {
            List<string> rows = Rows(site, "/Report/TS.aspx?DateFrom=2020-04-01&DateTo=2020-04-30");
            Assert.Equal(new[] { "2020-04-10|R001|2500 Cash at Bank||50.00||", "2020-04-10|R001|2100 Accounts Receivable|||50.00|" }, rows.Where(row => row.Contains("R001")));
            Assert.Contains("Receipts from customers", site.GetText("/Report/AVS.aspx?DateFrom=2020-04-01&DateTo=2020-04-30"));
            Assert.DoesNotContain("R001", site.GetText("/Report/AVS.aspx?DateFrom=2020-04-01&DateTo=2020-04-30&acct=2"));
            Assert.Contains("INV002", site.GetText("/Report/TS.aspx?DateFrom=2020-03-01&DateTo=2020-03-31&acct=1"));
            Assert.DoesNotContain("INV002", site.GetText("/Report/TS.aspx?DateFrom=2020-03-01&DateTo=2020-03-31&acct=3"));
            List<string> csv = Csv(site, "/Report/TSExport.aspx?DateFrom=2020-04-01&DateTo=2020-04-30");
            Assert.Contains("10/04/2020,R001,2500 Cash at Bank,,,,USD  50.00,,,,", csv);
            Assert.Contains(",,2100 Accounts Receivable,,,,,,,USD  50.00,", csv);
        }

        [Fact]
        public void TheLedgerRunsEachAccountAndTheTrialBalanceBalances()
        {
            Form("/Report/GLSearch.aspx", "/Report/GL.aspx");
            Form("/Report/TBSearch.aspx", "/Report/TB.aspx");
            List<string> rows = Rows(site, "/Report/GL.aspx?DateFrom=2020-04-01&DateTo=2020-12-31&AcctFrom=2100&AcctTo=2100");
            Assert.Equal(new[] { "2100 Accounts Receivable", "2020-04-01|Balance brought forward|120.00", "2020-04-10|R001|||50.00|70.00", "2020-12-31|Balance carried forward|70.00" }, rows.Skip(1));
            Has(Rows(site, "/Report/TB.aspx?DateTo=2020-12-31"), "2500 Cash at Bank|60.00|", "6000 Sales||150.00", "Total|270.00|270.00");
        }

        [Fact]
        public void TheSalesmanEarnsTheRateOfTheBandHisSalesReach()
        {
            long customer = Documents.Id("TBusinessEntity", IDAB, "C001"), salesman = (long)Site.Scalar("select FIDEmp from TEmployee where FIDAB = @p0", IDAB);
            Site.Scalar("insert into TSalesCust (FIDAB, FIDBE, FIDEmp, FRange1, FRate1, FRange2, FRate2) values (@p0, @p1, @p2, 100, 5, 1000, 10)", IDAB, customer, salesman);
            string query = "?salesmanid=" + salesman + "&DateFrom=2020-01-01&DateTo=2020-12-31";
            Has(Rows(site, "/Report/SCR.aspx" + query), "C001 Customer A|INV001|2020-03-05|120.00|0.00|120.00|50.00|70.00|", "Sales to C001|120.00||12.00");
            Has(Csv(site, "/Report/SCRExport.aspx" + query), "INV001 - 05/03/2020,,,,120.00,0.00,120.00,50.00,70.00,", ",Sales Commission of C001 - Customer A,,,12.00,,12.00,2.50");
        }

        [Fact]
        public void TheScheduleDepreciatesTheAssetDayByDay()
        {
            site.Post("/Base/AddFixedAssetsNature.aspx?method=true", "sql", "1", "code", "EQ", "name", "Equipment", "rate", "20");
            site.Post("/Base/AddFixedAssets.aspx", "sql", "1", "code", "FA1", "nature", "EQ", "date", "01/01/2020", "cost", "3660", "desc", "Truck", "rate", "0");
            Row("/Report/FAS.aspx?DateFrom=2020-01-01&DateTo=2020-12-31&ItemFrom=0&ItemTo=0",
                "FA1 Truck|2020-01-01|3,660.00|62.00|58.00|62.00|60.00|62.00|60.00|62.00|62.00|60.00|62.00|60.00|62.00|732.00");
            var export = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { CookieContainer = site.Cookies });
            export.DefaultRequestHeaders.AcceptLanguage.ParseAdd("en-GB");
            Assert.Contains("FA1,Truck,01/01/2020,20.00,3660.00,62.00,58.00,62.00,60.00,62.00,60.00,62.00,62.00,60.00,62.00,60.00,62.00,732.00,",
                export.GetStringAsync(Site.Root + "/Report/FARExport.aspx?DateFrom=2020-01-01&DateTo=2020-12-31&ItemFrom=0&ItemTo=0").Result);
            Row("/Report/FAS.aspx?DateFrom=2020-03-01&DateTo=2020-03-10&ItemFrom=0&ItemTo=0", "FA1 Truck|2020-01-01|3,660.00|20.00|20.00");
            Assert.Contains(",62.17,", export.GetStringAsync(Site.Root + "/Report/FARExport.aspx?DateFrom=2020-12-01&DateTo=2021-01-31&ItemFrom=0&ItemTo=0").Result);
        }

        [Fact]
        public void TheProjectEarnsItsSalesLessItsCosts()
        {
            long book;
            Site own = Documents.CompanyWithProject(out book);
            string project = Site.Scalar("select FIDProj from TProject where FIDAB = @p0", book).ToString(), bank = Documents.Account(book, "2500").ToString();
            Documents.Line(own, "inv", 1, Documents.Account(book, "6000"), 100);
            Documents.Save(own, "inv", "INV001", "2020-03-05", "IDAcctSettle", bank, "IDProj", project);
            Documents.Line(own, "exp", 1, Documents.Account(book, "8000"), 30);
            Documents.Save(own, "exp", "EXP001", "2020-03-06", "IDAcctSettle", bank, "IDProj", project);
            Documents.Line(own, "exp", 1, Documents.Account(book, "8000"), 7);
            Documents.Save(own, "exp", "EXP002", "2020-03-07", "IDAcctSettle", bank);
            Assert.Contains("action=\"/Report/PPL.aspx\"", own.GetText("/Report/PPLSearch.aspx"));
            List<string> rows = Rows(own, "/Report/PPL.aspx?projectID=" + project + "&DateFrom=2020-01-01&DateTo=2020-12-31");
            Assert.Contains("|2020-03-05|INV001|USD|1.000000|100.00|100.00", rows);
            Assert.Contains("|2020-03-06|EXP001|USD|1.000000|30.00|30.00", rows);
            Assert.Contains("Net profit|70.00", rows);
        }

        [Fact]
        public void TheReconciliationTakesOutWhatTheStatementLacksAndAddsWhatOnlyItHas()
        {
            long bank = Documents.Account(IDAB, "2500");
            string reconcile = "/Report/BR.aspx?acct=" + bank + "&date=2020-12-31";
            Row(reconcile, "|exp|EXP001|2020-03-25||8000 General Expenses|-20.00");
            object receipt = Site.Scalar("select FIDBillEntryAccount from TBillEntryAccount where FIDAB = @p0 and FNoBill = 'R001' and FIDAcct = @p1", IDAB, bank);
            Assert.Contains("/Report/BRSearch.aspx?act=success", site.Post(reconcile, "remind", receipt.ToString(), "billtype", "chg", "name", "BC1", "rowdate", "31/12/2020",
                "desc", "Bank charge", "bigacct", "8000", "amount", "-5"));
            Assert.Contains(reconcile.Replace("&", "&amp;"), site.GetText("/Report/BRSearch.aspx?act=success"));
            string page = site.GetText(reconcile);
            Assert.Contains("value=\"" + receipt + "\" checked=\"checked\"", page);
            Has(Rows(page), "Balance per book|60.00", "Balance per bank statement|5.00");
        }

        [Fact]
        public void TheAgingShowsWhatThePartialReceiptLeavesOpen()
        {
            Form("/Report/AgingReportSearch.aspx?type=sales", "/Report/AgingReport.aspx");
            // the customer picked from the list that the search page takes from its lookup
            string search = site.GetText("/Report/AgingReportSearch.aspx?type=sales"), customer = Choice(search, "BEFrom", "C001 Customer A");
            Assert.Contains("C001 Customer A|INV001|2020-03-05|2020-03-05|120.00||120.00||||", Submit(search, "BEFrom", customer, "BETo", customer, "Date", "2020-03-31"));
            Row("/Report/AgingReport.aspx?type=sales&Date=2020-03-31", "C001 Customer A|INV001|2020-03-05|2020-03-05|120.00||120.00||||");
            Row("/Report/AgingReport.aspx?type=sales&Date=2020-12-31", "C001 Customer A|INV001|2020-03-05|2020-03-05|70.00||||||70.00");
            Assert.Contains("INV001 ,05/03/2020,05/03/2020,70.00,0,0,0,0,0,70.00", Csv(site, "/Report/AgingReportExport.aspx?type=inv&Date=2020-12-31"));
            Row("/Report/AgingReport.aspx?type=purchase&Date=2020-03-01", "S001 Supplier A|P002|2020-02-10|2020-02-10|70.00||70.00||||");
        }

        [Fact]
        public void SalesByCustomerWithTheirCostAndMovements()
        {
            Row("/Report/ByBEReport.aspx?type=sales&DateFrom=2020-01-01&DateTo=2020-12-31&ddlCost=FIFO", "C001 Customer A|I001 Inventory A|2020-03-05|INV001||12.00|10.00|120.00|64.00|56.00");
            Row("/Report/CommonReport.aspx?type=sales&DateFrom=2020-01-01&DateTo=2020-12-31", "C001 Customer A||2020-03-05|INV001|6000 Sales|USD|1.000000|120.00");
            Row("/Report/MovementReport.aspx?type=sales&DateFrom=2020-01-01&DateTo=2020-12-31", "C001 Customer A|2020-04-10|recpt|R001|||50.00|70.00");
        }

        [Fact]
        public void SalesByItemAtTheLIFOCost()
        {
            Form("/Report/ByInventoryReportSearch.aspx?type=sales&cost=LIFO", "/Report/ByInventoryReport.aspx");
            Row("/Report/ByInventoryReport.aspx?type=sales&DateFrom=2020-01-01&DateTo=2020-12-31&ddlCost=LIFO", "I001 Inventory A|C001 Customer A|2020-03-05|INV001||12.00|10.00|120.00|80.00|40.00");
        }

        [Fact]
        public void TheFlowReportCostsTheSaleByEachRule()
        {
            Form("/Report/FRCSearch.aspx?type=IFR_FIFO", "/Report/IFR_FIFO.aspx");
            Row("/Report/FlowReport.aspx?DateFrom=2020-01-01&DateTo=2020-12-31", "Warehouse A|Network Systems|I001 Inventory A|2020-03-05|inv|INV001|-12.00|10.00|120.00|8.00|72.00|64.00|80.00|48.00");
            Row("/Report/IFR_FIFO.aspx?DateFrom=2020-01-01&DateTo=2020-12-31&ddlCost=FIFO", "Warehouse A|Network Systems|I001 Inventory A|2020-03-05|inv|INV001|-12.00|10.00|120.00|8.00|64.00|56.00");
            List<string> csv = Csv(site, "/Report/ILRExport.aspx?DateFrom=2020-01-01&DateTo=2020-12-31");
            Assert.Equal(new[] { ",,P001,10/01/2020", ",,P002,10/02/2020", ",,INV001,05/03/2020" }, csv.Where(line => line.StartsWith(",,") && line.Split(',')[2] != "").Select(line => string.Join(",", line.Split(',').Take(4))));
            Assert.Contains("Total Value of I001,,,,,,56.00,,", csv);
            // after the sale the item has no lines, but its stock is still valued
            Assert.Contains("Total Value of I001,,,,,,56.00,,", Csv(site, "/Report/ILRExport.aspx?DateFrom=2020-04-01&DateTo=2020-12-31"));
        }

        [Fact]
        public void TheMovementOfEachItemInAndOut()
        {
            Row("/Report/IMR.aspx?DateFrom=2020-01-01&DateTo=2020-12-31", "Warehouse A|Network Systems|I001 Inventory A||20.00|6.00|120.00|12.00|10.00|120.00|8.00|0.00|0.00");
            // January and the item picked from the search's list: P001 only, not the later purchase and sale, nor other items
            string search = site.GetText("/Report/IMRSearch.aspx"), item = Choice(search, "InvFrom", "I001 Inventory A");
            List<string> rows = Submit(search, "InvFrom", item, "InvTo", item, "DateFrom", "2020-01-01", "DateTo", "2020-01-31");
            Assert.Contains("Warehouse A|Network Systems|I001 Inventory A||10.00|5.00|50.00|0.00|0.00|0.00|10.00|5.00|50.00", rows);
            Assert.Equal(2, rows.Count);
        }

        [Fact]
        public void TheStocktakeValuesWhatIsLeftAndTheNotesOrdersAndConsignmentsAreListed()
        {
            Form("/Report/StocktakeReportSearch.aspx", "/Report/StocktakeReport.aspx");
            Row("/Report/StocktakeReport.aspx?DateTo=2020-12-31&ddlCost=FIFO", "Warehouse A|Network Systems|I001 Inventory A|8.00|56.00");
            Row("/Report/StocktakeReport.aspx?DateTo=2020-12-31&ddlCost=LIFO", "Warehouse A|Network Systems|I001 Inventory A|8.00|40.00");
            Assert.Contains("I001,Inventory A,8.00,7,56.00", Csv(site, "/Report/StocktakeReportExport.aspx?DateTo=2020-12-31&ddlCost=FIFO"));
            Assert.Equal(3, Rows(site, "/Report/GRNGDN.aspx?DateFrom=2020-01-01&DateTo=2020-12-31").Count(row => row.Contains("I001 Inventory A")));
            Row("/Report/OSReport.aspx?type=po", "S001 Supplier A|PO001 (line " + Site.Scalar("select FIDOrderEntryInv from TOrderEntryInv where FIDAB = @p0", IDAB) + ")|2020-05-01|I001 Inventory A|15.00|6.00||0.00|15.00");
            Form("/Report/ConsignmentReportSearch.aspx?consignType=in", "/Report/ConsignmentReport.aspx");
            Row("/Report/ConsignmentReport.aspx?consignType=in&DateFrom=2020-01-01&DateTo=2020-12-31", "Warehouse A|Network Systems|I002 Inventory B|2020-05-02|pur|C1|10.00|3.00|30.00|10.00|30.00|30.00|30.00|");
        }

        [Fact]
        public void WhatABillDeliversAgainstAnOrderLineIsNoLongerOutstanding()
        {
            long book;
            Site own = Documents.Company(out book);
            string item = Documents.Id("TInventory", book, "I001").ToString(), stock = Documents.Account(book, "2400").ToString();
            own.GetText("/Bill/OrderEdit.aspx?type=po");
            own.Post("/Ajax/DoBill/DoOrderAcct.ashx?oper=Add", "type", "po", "EntryID", "1", "IDAccount", stock);
            own.Post("/Ajax/DoBill/DoOrderInv.ashx?oper=Add", "type", "po", "entryID", "1", "entryIDAcct", "1", "idInv", item, "qty", "15", "unit", "6");
            Documents.Answer(own.Post("/Ajax/DoBill/SaveOrder.ashx", "type", "po", "NO", "PO001", "Date", "2020-05-01", "rate", "1", "BEName", "Supplier A"));
            string line = Site.Scalar("select FIDOrderEntryInv from TOrderEntryInv where FIDAB = @p0", book).ToString();
            Assert.Contains("name=\"IDOrderEntryInv\"", own.GetText("/Bill/InvoiceEdit.aspx?type=pur"));
            Documents.Line(own, "pur", 1, long.Parse(stock), 0);
            Assert.Contains("Success", own.Post("/Ajax/DoBill/AddInvEntries.ashx", "type", "pur", "entryIDAcct", "1", "idInv", item, "qty", "5", "unit", "6",
                "OrderNo", "PO001", "OrderType", "po", "IDOrderEntryInv", line));
            Documents.Save(own, "pur", "P001", "2020-05-10", "BEName", "Supplier A");
            Assert.Contains("S001 Supplier A|PO001 (line " + line + ")|2020-05-01|I001 Inventory A|15.00|6.00|P001|5.00|10.00", Rows(own, "/Report/OSReport.aspx?type=po"));
        }

        [Fact]
        public void TheMonthlyStatementShowsWhatIsPaidAndOpen()
        {
            long customer = Documents.Id("TBusinessEntity", IDAB, "C001");
            Row("/Report/SalesMonthlyStatement.aspx?IDBE=" + customer + "&Date=2020-12-31&cur=USD", "2020-03-05|2020-03-05|INV001|||Mr Salesman||120.00|50.00|70.00");
            Assert.Contains(",05/03/2020,05/03/2020,INV001,,,Mr Salesman,,120,50,70", Csv(site, "/Report/MonthlyReportExport.aspx?IDBE=" + customer + "&Date=2020-12-31&cur=USD"));
        }

        [Fact]
        public void APersonalBookShowsItsBankBalancesAndTheMonthAgainstItsBudget()
        {
            long book;
            Site personal = Documents.Company(out book, "p");
            string savings = Documents.Account(book, "400").ToString();
            Documents.Line(personal, "inv", 1, Documents.Account(book, "100"), 1000);
            Documents.Save(personal, "inv", "S1", "2020-03-01", "IDAcctSettle", savings);
            Documents.Line(personal, "exp", 1, Documents.Account(book, "200"), 200);
            Documents.Save(personal, "exp", "E1", "2020-03-02", "IDAcctSettle", savings);
            Site.Scalar("insert into TBudget (FIDAB, FIDAcct, FYear, FMonth, FAmount) values (@p0, @p1, 2020, 3, 900), (@p0, @p2, 2020, 3, 100)", book, Documents.Account(book, "100"), Documents.Account(book, "200"));

            Assert.Contains("/Report/BLSearch_P.aspx", personal.GetText("/Soft/PersonalIndex.aspx"));
            Assert.Contains("400 Bank Savings Account|800.00|0.00", Rows(personal, "/Report/BL_P.aspx?Date=2020-12-31"));
            Assert.Contains("400 Bank Savings Account,800.00,,0", Csv(personal, "/Report/BLExport_P.aspx?Date=2020-12-31"));
            string page = personal.GetText("/Report/PL_P.aspx?year=2020&month=3");
            Assert.Contains("100 Salary|1,000.00|900.00", Rows(page));
            Assert.Contains("Savings (Overpaid)|800.00|800.00|", Rows(page));
            Assert.Contains("num1=1000&amp;num2=900&amp;num3=200&amp;num4=100", Image(page, "ChartNormal"));
            Gif(personal, Image(page, "ChartNormal"));
            Assert.Contains("Savings (Overpaid)|800.00|800.00|", Rows(personal, "/Report/PLC_P.aspx?year=2020&month=3"));
            string detail = personal.GetText("/Report/PLCD_P.aspx?year=2020&month=3&showtype=e");
            Assert.Contains("numbers=200|100&amp;title=200", Image(detail, "ChartDetail"));
            Gif(personal, Image(detail, "ChartDetail"));
            Assert.Contains("Savings (Overpaid),800.00,,800.00,,0.00", Csv(personal, "/Report/PLExport_P.aspx?year=2020&month=3"));
        }
    }
}
