using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Zero.DatabaseProvider;

namespace QuadaVan.Tests
{
    // The document jobs over HTTP: each test signs up a company of its own (United States: sales tax 6%) and
    // enters its documents on their pages (DocumentPage: the fields each page renders).
    public class DocumentTests
    {
        // the bill's ledger lines as "account number amount" (debit positive), in line order
        private static string[] Ledger(long IDAB, long IDBill)
        {
            Entities db = new Entities();
            return db.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDBill == IDBill).OrderBy(c => c.FEntryID).ToList()
                .Select(c => db.TAccount.First(a => a.FIDAcct == c.FIDAcct).FNO + " " + (c.FCurAmount * c.FDC).ToString("0.00")).ToArray();
        }

        [Fact]
        public void CashSaleAndPurchaseBookTaxAndPaymentAndGiveTheNextNumber()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            DocumentPage sale = new DocumentPage(site, "/Bill/InvoiceGeneral.aspx?type=inv");
            Assert.Contains("Sales Tax", sale.Html);
            sale.Line(Documents.Account(IDAB, "6000"), 0, "apples");
            sale.Item(1, Documents.Id("TInventory", IDAB, "I001"), 3, 10);
            sale.Line(Documents.Account(IDAB, "6000"), 20, "service");
            long id = Documents.Answer(sale.Save("NO", "INV001", "Date", "2020-03-05", "gst", "6", "IDAcctSettle", Documents.Account(IDAB, "2500")));

            Assert.Equal(new[] { "6000 -30.00", "6000 -20.00", "2500 53.00", "3300 -3.00" }, Ledger(IDAB, id));
            TBill bill = new Entities().TBill.Single(c => c.FIDBill == id);
            Assert.Equal(new[] { 50m, 3m, 53m }, new[] { bill.FCurAmount, bill.FTaxAmount, bill.FSettleAmount });
            Assert.Equal(-1, new Entities().TBillEntryInv.Single(c => c.FIDBill == id).FInout);
            Assert.Equal("INV002", Site.Fields(site.GetText("/Bill/InvoiceGeneral.aspx?type=inv"), "billHead")["NO"]);

            // edit: the page loads the lines back; duplicate: the same lines under the next number
            DocumentPage edit = new DocumentPage(site, "/Bill/InvoiceGeneral.aspx?type=inv&ID=" + id);
            Assert.Equal(id, Documents.Answer(edit.Save("Date", "2020-03-06", "IDAcctSettle", Documents.Account(IDAB, "2600"))));
            Assert.Equal(new[] { "6000 -30.00", "6000 -20.00", "2600 53.00", "3300 -3.00" }, Ledger(IDAB, id));
            DocumentPage duplicate = new DocumentPage(site, "/Bill/InvoiceGeneral.aspx?type=inv&ID=" + id + "&oper=duplicate");
            long copy = Documents.Answer(duplicate.Save("Date", "2020-03-07", "IDAcctSettle", Documents.Account(IDAB, "2500")));
            Assert.Equal("INV002", new Entities().TBill.Single(c => c.FIDBill == copy).FNoBill);
            Assert.Equal(new[] { "6000 -30.00", "6000 -20.00", "2500 53.00", "3300 -3.00" }, Ledger(IDAB, copy));

            DocumentPage purchase = new DocumentPage(site, "/Bill/InvoiceGeneral.aspx?type=pur");
            purchase.Line(Documents.Account(IDAB, "7000"), 40);
            long bought = Documents.Answer(purchase.Save("NO", "P001", "Date", "2020-03-08", "gst", "6", "IDAcctSettle", Documents.Account(IDAB, "2500")));
            Assert.Equal(new[] { "7000 40.00", "2500 -42.40", "2700 2.40" }, Ledger(IDAB, bought));
        }

        // a credit sale of 5 x 20 and one of 50 (5% tax) to the company's customer
        private static long[] CreditSales(Site site, long IDAB)
        {
            string customer = Documents.Id("TBusinessEntity", IDAB, "C001").ToString();
            DocumentPage sale = new DocumentPage(site, "/Bill/InvoiceEdit.aspx?type=inv");
            sale.Line(Documents.Account(IDAB, "6000"), 0);
            sale.Item(1, Documents.Id("TInventory", IDAB, "I001"), 5, 20);
            long first = Documents.Answer(sale.Save("NO", "CR1", "Date", "2020-04-01", "gst", "5", "IDBE", customer, "CreditTerm", "30"));
            sale = new DocumentPage(site, "/Bill/InvoiceEdit.aspx?type=inv");
            sale.Line(Documents.Account(IDAB, "6000"), 50);
            long second = Documents.Answer(sale.Save("NO", "CR2", "Date", "2020-04-02", "gst", "5", "IDBE", customer));
            return new[] { first, second };
        }

        [Fact]
        public void ReceiptSettlesBillsInPartOrWholeAndTakesGoodsBackTheRestStaysOpen()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long[] sales = CreditSales(site, IDAB);
            long customer = Documents.Id("TBusinessEntity", IDAB, "C001"), bank = Documents.Account(IDAB, "2500");
            Assert.Equal(new[] { "6000 -100.00", "3300 -5.00", "2100 105.00" }, Ledger(IDAB, sales[0]));

            long receipt = Documents.Settle(site, "recpt", customer, "R1", "2020-04-10", bank, sales[0], 60, sales[1], 52.5);
            Assert.Equal(new[] { "2100 -60.00", "2100 -52.50", "2500 112.50" }, Ledger(IDAB, receipt));
            string page = site.GetText("/Bill/Settlement.aspx?type=recpt&IDBE=" + customer);
            Assert.Contains("<td>60.00</td><td>45.00</td>", page.Replace(" ", "").Replace("\n", ""));
            Assert.DoesNotContain("CR2", page);

            // one item back: 20 and its tax 1 come off what is owed
            long back = Documents.Settle(site, "recpt", customer, "R2", "2020-04-11", bank, "ret_" + Site.Scalar("select FIDBillEntryInv from TBillEntryInv where FIDBill = @p0", sales[0]), 1);
            Assert.Contains("<td>81.00</td><td>24.00</td>", site.GetText("/Bill/Settlement.aspx?type=recpt&IDBE=" + customer).Replace(" ", "").Replace("\n", ""));
            Assert.Equal(81m, Site.Scalar("select sum(FCurAmount) from TBillEntryAccount where FIDSettle = @p0 and FIsPay = 1", sales[0]));
            Assert.Contains("Please input receipt details.", site.Post("/Ajax/DoBill/SaveSettle.ashx", Site.Form(site.GetText("/Bill/Settlement.aspx?type=recpt&IDBE=" + customer), "billHead", "NO", "R3", "Date", "2020-04-12")));

            // each receipt opened again shows what is settled and what it paid and took back; saved unchanged, nothing changes
            foreach (long id in new[] { receipt, back })
            {
                string[] before = Ledger(IDAB, id);
                string edit = site.GetText("/Bill/Settlement.aspx?type=recpt&ID=" + id);
                Assert.Contains("<td>81.00</td><td>24.00</td>", edit.Replace(" ", "").Replace("\n", ""));
                Assert.Equal(id, Documents.Answer(site.Post("/Ajax/DoBill/SaveSettle.ashx", Site.Form(edit, "billHead"))));
                Assert.Equal(before, Ledger(IDAB, id));
            }
            Assert.Equal(81m, Site.Scalar("select sum(FCurAmount) from TBillEntryAccount where FIDSettle = @p0 and FIsPay = 1", sales[0]));
        }

        [Fact]
        public void ExpenseOfAVendorIsOwedUntilPaidAndACashExpenseIsPaidAtOnce()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long bank = Documents.Account(IDAB, "2500"), travel = Documents.Account(IDAB, "8100");
            DocumentPage expense = new DocumentPage(site, "/Bill/Expense.aspx");
            expense.Line(travel, 80);
            long owed = Documents.Answer(expense.Save("NO", "E1", "Date", "2020-05-01", "BEName", "Vendor A"));
            Assert.Equal(new[] { "8100 80.00", "2700 4.80", "3200 -84.80" }, Ledger(IDAB, owed));
            long payment = Documents.Settle(site, "payexp", Documents.Id("TBusinessEntity", IDAB, "V001"), "PE1", "2020-05-02", bank, owed, 84.80);
            Assert.Equal(new[] { "3200 84.80", "2500 -84.80" }, Ledger(IDAB, payment));

            DocumentPage cash = new DocumentPage(site, "/Bill/ExpenseGeneral.aspx");
            Assert.Contains("Expenses (Cash)", cash.Html);
            cash.Line(travel, 25);
            Assert.Equal(new[] { "8100 25.00", "2500 -26.50", "2700 1.50" }, Ledger(IDAB, Documents.Answer(cash.Save("NO", "E2", "Date", "2020-05-03", "IDAcctSettle", bank))));
        }

        [Fact]
        public void AllInOneEntryBooksEachLineAgainstTheBalanceAccountAndAVoucherMustBalance()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long bank = Documents.Account(IDAB, "2500");
            DocumentPage entry = new DocumentPage(site, "/Bill/AccountingEdit.aspx");
            entry.Line(Documents.Account(IDAB, "6000"), -70);
            entry.Line(Documents.Account(IDAB, "8000"), 30);
            long all = Documents.Answer(entry.Save("NO", "G1", "Date", "2020-05-03", "IDAcctBalance", bank));
            Assert.Equal(new[] { "6000 -70.00", "8000 30.00", "2500 70.00", "2500 -30.00" }, Ledger(IDAB, all));

            DocumentPage voucher = new DocumentPage(site, "/Bill/VoucherEdit.aspx");
            Assert.Equal("T-001", Site.Fields(voucher.Html, "billHead")["NO"]);
            voucher.Line(bank, 500);
            voucher.Line(Documents.Account(IDAB, "5000"), -400);
            Assert.Contains("The amounts in and out must be equal.", voucher.Save("Date", "2020-05-02"));
            voucher.Line(Documents.Account(IDAB, "5000"), -100);
            long id = Documents.Answer(voucher.Save("Date", "2020-05-02"));
            Assert.Equal(new[] { "2500 500.00", "5000 -400.00", "5000 -100.00" }, Ledger(IDAB, id));
            Assert.Equal("vou", new Entities().TBill.Single(c => c.FIDBill == id).FBillType);
        }

        [Fact]
        public void PersonalIncomeExpenseAndRecordingsBookWithoutTax()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB, "p");
            long bank = Documents.Account(IDAB, "400");
            DocumentPage income = new DocumentPage(site, "/Bill/PersonalInvoice.aspx");
            Assert.Contains("Salary or Income", income.Html);
            income.Line(Documents.Account(IDAB, "100"), 3000);
            Assert.Equal(new[] { "100 -3000.00", "400 3000.00" }, Ledger(IDAB, Documents.Answer(income.Save("NO", "S1", "Date", "2020-06-30", "IDAcctSettle", bank))));
            DocumentPage expense = new DocumentPage(site, "/Bill/PersonalExpense.aspx");
            Assert.Contains("Personal Expenses", expense.Html);
            expense.Line(Documents.Account(IDAB, "201"), 40);
            Assert.Equal(new[] { "201 40.00", "402 -40.00" }, Ledger(IDAB, Documents.Answer(expense.Save("NO", "X1", "Date", "2020-07-01", "IDAcctSettle", Documents.Account(IDAB, "402")))));
            DocumentPage recording = new DocumentPage(site, "/Bill/PersonalVoucher.aspx");
            Assert.Contains("Other Recordings", recording.Html);
            recording.Line(Documents.Account(IDAB, "401"), 100);
            recording.Line(bank, -100);
            long id = Documents.Answer(recording.Save("Date", "2020-07-02"));
            Assert.Equal(new[] { "401 100.00", "400 -100.00" }, Ledger(IDAB, id));
            Assert.Equal("vou", new Entities().TBill.Single(c => c.FIDBill == id).FBillType);
        }

        [Fact]
        public void ListsPrintOpensAndDeletesABillWithItsSettlements()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            site.StartTrial();
            long[] sales = CreditSales(site, IDAB);
            long receipt = Documents.Settle(site, "recpt", Documents.Id("TBusinessEntity", IDAB, "C001"), "R1", "2020-04-10", Documents.Account(IDAB, "2500"), sales[0], 50);
            Assert.Contains("\"CR1\",\"2020-04-01\",\"Customer A\",100.00,5.00", site.GetText("/Ajax/DoBill/GetBillList.ashx?type=inv&showBE=yes&rows=20&page=1"));
            Assert.Contains("Invoice List", site.GetText("/Bill/List.aspx?type=Sal"));

            string invoice = site.GetText("/Bill/InvoicePrint.aspx?ID=" + sales[0]);
            Assert.Contains("I001 Inventory A", invoice);
            Assert.Contains("Total 105.00 USD", invoice);
            string delivery = site.GetText("/Bill/InvoicePrint.aspx?type=d&ID=" + sales[0]);
            Assert.Contains("Delivery Note", delivery);
            Assert.DoesNotContain("Total", delivery);

            // the transaction summary's bill numbers open the bills: a credit bill on InvoiceEdit, a cash bill on InvoiceGeneral
            DocumentPage sale = new DocumentPage(site, "/Bill/InvoiceGeneral.aspx?type=inv");
            sale.Line(Documents.Account(IDAB, "6000"), 10);
            long cash = Documents.Answer(sale.Save("NO", "CS1", "Date", "2020-04-03", "IDAcctSettle", Documents.Account(IDAB, "2500")));
            string summary = site.GetText("/Report/TS.aspx?DateFrom=2020-04-01&DateTo=2020-04-30");
            foreach (var bill in new[] { Tuple.Create(sales[0], "CR1", "/Bill/InvoiceEdit.aspx?type=inv&ID="), Tuple.Create(cash, "CS1", "/Bill/InvoiceGeneral.aspx?type=inv&ID=") })
            {
                string link = Regex.Match(summary, "href=\"(/Bill/BillRedit\\.aspx\\?ID=" + bill.Item1 + "[^\"]*)\">" + bill.Item2 + "<").Groups[1].Value;
                Assert.Equal(bill.Item3 + bill.Item1, Site.Location(site.Get(System.Net.WebUtility.HtmlDecode(link))));
            }

            // delete, as the page's link posts it, then the page its answer names
            string deleted = site.Post("/Ajax/DoBill/DeleteBillAll.ashx", "type", "Sal", "id", sales[0].ToString());
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TBill where FIDBill in (@p0, @p1)", sales[0], receipt));
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TBillEntryAccount where FIDBill in (@p0, @p1)", sales[0], receipt));
            Assert.Equal(1, (int)Site.Scalar("select count(*) from TBill where FIDBill = @p0", sales[1]));
            var next = site.Get(Regex.Match(deleted, "\"Key\":\"url\",\"Value\":\"([^\"]+)\"").Groups[1].Value);
            Assert.Equal(System.Net.HttpStatusCode.OK, next.StatusCode);
            Assert.Contains("Expenses List", next.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void PrintsShowTheStoredTaxAndTheWholeOrder()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            // three lines of 1.30: 0.08 tax each (0.24), where 6% of the 3.90 would be 0.23
            DocumentPage sale = new DocumentPage(site, "/Bill/InvoiceEdit.aspx?type=inv");
            for (int i = 0; i < 3; i++)
            {
                sale.Line(Documents.Account(IDAB, "6000"), 1.30m);
            }
            long id = Documents.Answer(sale.Save("NO", "T1", "Date", "2020-04-01", "gst", "6", "IDBE", Documents.Id("TBusinessEntity", IDAB, "C001")));
            Assert.Equal(0.24m, new Entities().TBill.Single(c => c.FIDBill == id).FTaxAmount);
            Assert.Contains("Total 4.14 USD", site.GetText("/Bill/InvoicePrint.aspx?ID=" + id));
        }

        [Fact]
        public void RecurringInvoiceRepeatsUntilItsEndAndStopsOnlyWhenNoRepeatIsSettled()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            DocumentPage sale = new DocumentPage(site, "/Bill/InvoiceEdit.aspx?type=inv");
            sale.Line(Documents.Account(IDAB, "6000"), 100);
            long rent = Documents.Answer(sale.Save("NO", "RENT", "Date", "2020-01-31", "IDBE", Documents.Id("TBusinessEntity", IDAB, "C001"),
                "IsRecurring", "1", "Frequency", "monthly", "End", "2020-04-30", "RecurringDesc", "office rent"));
            Assert.Equal(3, (int)Site.Scalar("select count(*) from TBill where FIDRecurringBy = @p0 and FIsRecurring = 2", rent));
            Assert.Contains("Find Recurring", site.GetText("/Bill/RecurringList.aspx?type=Sal"));
            Assert.Contains("\"RENT\",\"office rent\",\"Monthly\"", site.GetText("/Ajax/DoBill/GetRecurringList.ashx?type=inv&showBE=yes&rows=20&page=1"));

            long march = (long)Site.Scalar("select FIDBill from TBill where FNoBill = 'RENT@02' and FIDAB = @p0", IDAB);
            long receipt = Documents.Settle(site, "recpt", Documents.Id("TBusinessEntity", IDAB, "C001"), "R1", "2020-04-01", Documents.Account(IDAB, "2500"), march, 100);
            Assert.Contains("\"Error\"", site.Post("/Ajax/DoBill/DeleteRecurring.ashx", "type", "Sal", "id", rent.ToString()));
            Assert.Equal(3, (int)Site.Scalar("select count(*) from TBill where FIDRecurringBy = @p0 and FIsRecurring = 2", rent));

            site.Post("/Ajax/DoBill/DeleteBillAll.ashx", "type", "Rec", "id", receipt.ToString());
            Assert.Contains("Success", site.Post("/Ajax/DoBill/DeleteRecurring.ashx", "type", "Sal", "id", rent.ToString()));
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TBill where FIDRecurringBy = @p0", rent));
            Assert.Equal(0, (int)(short)Site.Scalar("select FIsRecurring from TBill where FIDBill = @p0", rent));
        }

        [Fact]
        public void QuotationItemLinesSavePrintRepeatAndStop()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long item = Documents.Id("TInventory", IDAB, "I001");
            DocumentPage quotation = new DocumentPage(site, "/Bill/OrderEdit.aspx?type=so");
            Assert.Contains("Quotation", quotation.Html);
            // 4 at 20 less 10%, a second item taken out again, and a line of 25 without items
            quotation.Line(Documents.Account(IDAB, "6000"), 0);
            Assert.Contains("\"Total\":72", quotation.Item(1, item, 4, 20, 10));
            quotation.Item(1, item, 1, 5);
            site.Post("/Ajax/DoBill/DoOrderInv.ashx?oper=Delete", "type", "so", "EntryID", "2", "rate", "1", "gst", "6");
            Assert.Contains("\"Error\"", site.Post("/Ajax/DoBill/DoOrderInv.ashx?oper=Edit", "type", "so", "entryID", "2", "entryIDAcct", "1", "idInv", item.ToString(), "qty", "1", "unit", "5"));
            quotation.Line(Documents.Account(IDAB, "6000"), 25);
            long id = Documents.Answer(quotation.Save("NO", "Q001", "Date", "2020-02-03", "gst", "6", "BEName", "Customer A",
                "IsRecurring", "1", "Frequency", "weekly", "End", "2020-02-17"));

            TOrder order = new Entities().TOrder.Single(c => c.FIDOrder == id);
            Assert.Equal(new object[] { Documents.Id("TBusinessEntity", IDAB, "C001"), 97m, 5.82m }, new object[] { order.FIDBE, order.FCurAmount, order.FTaxAmount });
            string print = site.GetText("/Bill/OrderPrint.aspx?ID=" + id);
            Assert.Contains("<td>4</td><td>20.00</td><td>10</td>", print);
            Assert.Contains("Total 102.82 USD", print);
            Assert.Equal("Q002", Site.Fields(site.GetText("/Bill/OrderEdit.aspx?type=so"), "billHead")["NO"]);
            Assert.Contains("\"Q001\"", site.GetText("/Ajax/DoBill/GetBillList.ashx?type=so&rows=20&page=1"));

            Assert.Equal(2, (int)Site.Scalar("select count(*) from TOrder where FIDRecurringBy = @p0 and FIsRecurring = 2", id));
            Assert.Contains("\"Q001\",\"\",\"Weekly\"", site.GetText("/Ajax/DoBill/GetOrderRecurringList.ashx?type=so&showBE=yes&rows=20&page=1"));
            Assert.Contains("Success", site.Post("/Ajax/DoBill/DeleteOrderRecurring.ashx", "type", "So", "id", id.ToString()));
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TOrder where FIDRecurringBy = @p0", id));
        }

        [Fact]
        public void TheSalesmanAndProjectPickedOnASaleReachTheCommissionAndTheProjectReports()
        {
            long IDAB;
            Site site = Documents.CompanyWithProject(out IDAB);
            DocumentPage sale = new DocumentPage(site, "/Bill/InvoiceEdit.aspx?type=inv");
            string salesman = Site.Choices(sale.Html, "IDEmp").First(c => c.Key.StartsWith("SA001")).Value;
            string projects = Regex.Match(sale.Html, "\"(/Ajax/DDLData/Project\\.ashx[^\"]*)\"").Groups[1].Value;
            string project = Regex.Match(site.GetText(projects), "\"id\":(\\d+),\"label\":\"P01 Roof\"").Groups[1].Value;
            sale.Line(Documents.Account(IDAB, "6000"), 100);
            long customer = Documents.Id("TBusinessEntity", IDAB, "C001");
            long id = Documents.Answer(sale.Save("NO", "INV001", "Date", "2020-03-05", "IDBE", customer, "IDEmp", salesman, "IDProj", project));

            // opened again or duplicated, the page picks them
            foreach (string path in new[] { "/Bill/InvoiceEdit.aspx?type=inv&ID=" + id, "/Bill/InvoiceEdit.aspx?type=inv&oper=duplicate&ID=" + id })
            {
                string page = site.GetText(path);
                Assert.Equal(salesman, Site.Fields(page, "billHead")["IDEmp"]);
                Assert.Contains(projects + "\", \"" + project + "\"", page);
            }
            Assert.Contains("INV001", site.GetText("/Report/PPL.aspx?projectID=" + project + "&DateFrom=2020-01-01&DateTo=2020-12-31"));
            Site.Scalar("insert into TSalesCust (FIDAB, FIDBE, FIDEmp, FRange1, FRate1) values (@p0, @p1, @p2, 1000, 5)", IDAB, customer, long.Parse(salesman));
            Assert.Contains("INV001", site.GetText("/Report/SCR.aspx?salesmanid=" + salesman + "&DateFrom=2020-01-01&DateTo=2020-12-31"));
            Assert.Contains("in use", site.Post("/Ajax/Base/DeleteEmployee.ashx", "ID", salesman, "type", "s"));
        }

        [Fact]
        public void AConsignmentInTurnsIntoAPurchase()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            DocumentPage consignment = new DocumentPage(site, "/Bill/InvoiceEdit.aspx?type=con");
            Assert.Contains("consignment in", consignment.Html);
            consignment.Line(Documents.Account(IDAB, "7000"), 0);
            consignment.Item(1, Documents.Id("TInventory", IDAB, "I001"), 10, 3);
            long id = Documents.Answer(consignment.Save("NO", "C1", "Date", "2020-03-01", "BEName", "Supplier A"));
            Assert.Equal("C1", Site.Scalar("select FNoBill from TConsign where FIDBill = @p0 and FIDAB = @p1", id, IDAB));
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TBill where FIDAB = @p0", IDAB));

            long purchase = Documents.Answer(site.Post("/Ajax/DoBill/ConsignToPur.ashx", "consignId", id.ToString()));
            Assert.Equal(new[] { "7000 30.00", "2700 1.80", "3100 -31.80" }, Ledger(IDAB, purchase));
            Assert.Equal(10m, Site.Scalar("select FQty from TBillEntryInv where FIDBill = @p0", purchase));
        }

        [Fact]
        public void SaveRefusesARepeatedNumberADateOutsideTheWindowAndNoLines()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            DocumentPage sale = new DocumentPage(site, "/Bill/InvoiceEdit.aspx?type=inv");
            Assert.Contains("There is no entry.", sale.Save("NO", "A1", "Date", "2020-01-01"));
            sale.Line(Documents.Account(IDAB, "6000"), 10);
            Documents.Answer(sale.Save("NO", "A1", "Date", "2020-01-01"));
            sale = new DocumentPage(site, "/Bill/InvoiceEdit.aspx?type=inv");
            sale.Line(Documents.Account(IDAB, "6000"), 10);
            Assert.Contains("This number is repeated.", sale.Save("NO", "A1", "Date", "2020-01-01"));
            Assert.Contains("The date must be between 2000-01-01 and 2020-12-31.", sale.Save("NO", "A2", "Date", "2021-01-01"));
            Assert.Equal(1, (int)Site.Scalar("select count(*) from TBill where FIDAB = @p0", IDAB));
        }
    }
}
