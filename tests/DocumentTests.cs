using System;
using System.Linq;
using Xunit;
using Zero.DatabaseProvider;

namespace QuadaVan.Tests
{
    // The document jobs (J27-J40) over HTTP: each test signs up a company of its own (United States: sales tax 6%).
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
        public void J27_CashSaleAndPurchaseBookTaxAndPaymentAndGiveTheNextNumber()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            Assert.Contains("Sales Tax", site.GetText("/Bill/InvoiceGeneral.aspx?type=inv"));
            Documents.Line(site, "inv", 1, Documents.Account(IDAB, "6000"), 0, "apples");
            Documents.Item(site, "inv", 1, Documents.Id("TInventory", IDAB, "I001"), 3, 10);
            Documents.Line(site, "inv", 2, Documents.Account(IDAB, "6000"), 20, "service");
            long id = Documents.Save(site, "inv", "INV001", "2020-03-05", "gst", "6", "IDAcctSettle", Documents.Account(IDAB, "2500").ToString());

            Assert.Equal(new[] { "6000 -30.00", "6000 -20.00", "2500 53.00", "3300 -3.00" }, Ledger(IDAB, id));
            TBill bill = new Entities().TBill.Single(c => c.FIDBill == id);
            Assert.Equal(new[] { 50m, 3m, 53m }, new[] { bill.FCurAmount, bill.FTaxAmount, bill.FSettleAmount });
            Assert.Equal(-1, new Entities().TBillEntryInv.Single(c => c.FIDBill == id).FInout);
            Assert.Contains("value=\"INV002\"", site.GetText("/Bill/InvoiceGeneral.aspx?type=inv"));

            // edit: the page loads the lines back; duplicate: the same lines under the next number
            Assert.Contains("value=\"INV001\"", site.GetText("/Bill/InvoiceGeneral.aspx?type=inv&ID=" + id));
            Assert.Equal(id, Documents.Save(site, "inv", "INV001", "2020-03-06", "gst", "6", "IDBill", id.ToString(), "IDAcctSettle", Documents.Account(IDAB, "2600").ToString()));
            Assert.Equal(new[] { "6000 -30.00", "6000 -20.00", "2600 53.00", "3300 -3.00" }, Ledger(IDAB, id));
            Assert.Contains("value=\"INV002\"", site.GetText("/Bill/InvoiceGeneral.aspx?type=inv&ID=" + id + "&oper=duplicate"));
            long copy = Documents.Save(site, "inv", "INV002", "2020-03-07", "gst", "6", "IDAcctSettle", Documents.Account(IDAB, "2500").ToString());
            Assert.Equal(new[] { "6000 -30.00", "6000 -20.00", "2500 53.00", "3300 -3.00" }, Ledger(IDAB, copy));

            site.GetText("/Bill/InvoiceGeneral.aspx?type=pur");
            Documents.Line(site, "pur", 1, Documents.Account(IDAB, "7000"), 40);
            long purchase = Documents.Save(site, "pur", "P001", "2020-03-08", "gst", "6", "IDAcctSettle", Documents.Account(IDAB, "2500").ToString());
            Assert.Equal(new[] { "7000 40.00", "2500 -42.40", "2700 2.40" }, Ledger(IDAB, purchase));
        }

        // a credit sale of 5 x 20 and one of 50 (5% tax) to the company's customer
        private static long[] CreditSales(Site site, long IDAB)
        {
            site.GetText("/Bill/InvoiceEdit.aspx?type=inv");
            Documents.Line(site, "inv", 1, Documents.Account(IDAB, "6000"), 0);
            Documents.Item(site, "inv", 1, Documents.Id("TInventory", IDAB, "I001"), 5, 20);
            long first = Documents.Save(site, "inv", "CR1", "2020-04-01", "gst", "5", "IDBE", Documents.Id("TBusinessEntity", IDAB, "C001").ToString(), "CreditTerm", "30");
            Documents.Line(site, "inv", 1, Documents.Account(IDAB, "6000"), 50);
            long second = Documents.Save(site, "inv", "CR2", "2020-04-02", "gst", "5", "IDBE", Documents.Id("TBusinessEntity", IDAB, "C001").ToString());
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
            Documents.Settle(site, "recpt", customer, "R2", "2020-04-11", bank, "ret_" + Site.Scalar("select FIDBillEntryInv from TBillEntryInv where FIDBill = @p0", sales[0]), 1);
            Assert.Contains("<td>81.00</td><td>24.00</td>", site.GetText("/Bill/Settlement.aspx?type=recpt&IDBE=" + customer).Replace(" ", "").Replace("\n", ""));
            Assert.Equal(81m, Site.Scalar("select sum(FCurAmount) from TBillEntryAccount where FIDSettle = @p0 and FIsPay = 1", sales[0]));
            Assert.Contains("Please input receipt details.", site.Post("/Ajax/DoBill/SaveSettle.ashx", "type", "recpt", "IDBE", customer.ToString(), "NO", "R3", "Date", "2020-04-12"));
        }

        [Fact]
        public void J28_ExpenseOfAVendorIsOwedUntilPaidAndACashExpenseIsPaidAtOnce()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long bank = Documents.Account(IDAB, "2500"), travel = Documents.Account(IDAB, "8100");
            site.GetText("/Bill/Expense.aspx");
            Documents.Line(site, "exp", 1, travel, 80);
            long owed = Documents.Save(site, "exp", "E1", "2020-05-01", "BEName", "Vendor A");
            Assert.Equal(new[] { "8100 80.00", "3200 -80.00" }, Ledger(IDAB, owed));
            long payment = Documents.Settle(site, "payexp", Documents.Id("TBusinessEntity", IDAB, "V001"), "PE1", "2020-05-02", bank, owed, 80);
            Assert.Equal(new[] { "3200 80.00", "2500 -80.00" }, Ledger(IDAB, payment));

            Assert.Contains("Expenses (Cash)", site.GetText("/Bill/ExpenseGeneral.aspx"));
            Documents.Line(site, "exp", 1, travel, 25);
            Assert.Equal(new[] { "8100 25.00", "2500 -25.00" }, Ledger(IDAB, Documents.Save(site, "exp", "E2", "2020-05-03", "IDAcctSettle", bank.ToString())));
        }

        [Fact]
        public void J29_AllInOneEntryBooksEachLineAgainstTheBalanceAccountAndAVoucherMustBalance()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long bank = Documents.Account(IDAB, "2500");
            site.GetText("/Bill/AccountingEdit.aspx");
            Documents.Line(site, "qtvou", 1, Documents.Account(IDAB, "6000"), -70);
            Documents.Line(site, "qtvou", 2, Documents.Account(IDAB, "8000"), 30);
            long entry = Documents.Save(site, "qtvou", "G1", "2020-05-03", "IDAcctBalance", bank.ToString());
            Assert.Equal(new[] { "6000 -70.00", "8000 30.00", "2500 70.00", "2500 -30.00" }, Ledger(IDAB, entry));

            Assert.Contains("value=\"T-001\"", site.GetText("/Bill/VoucherEdit.aspx"));
            Documents.Line(site, "vou", 1, bank, 500);
            Documents.Line(site, "vou", 2, Documents.Account(IDAB, "5000"), -400);
            Assert.Contains("The amounts in and out must be equal.", site.Post("/Ajax/DoBill/SaveBill.ashx", "type", "vou", "NO", "T-001", "Date", "2020-05-02"));
            Documents.Line(site, "vou", 3, Documents.Account(IDAB, "5000"), -100);
            Assert.Equal(new[] { "2500 500.00", "5000 -400.00", "5000 -100.00" }, Ledger(IDAB, Documents.Save(site, "vou", "T-001", "2020-05-02")));
        }

        [Fact]
        public void J30_PersonalIncomeExpenseAndRecordingsBookWithoutTax()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB, "p");
            long bank = Documents.Account(IDAB, "400");
            Assert.Contains("Salary or Income", site.GetText("/Bill/PersonalInvoice.aspx"));
            Documents.Line(site, "inv", 1, Documents.Account(IDAB, "100"), 3000);
            Assert.Equal(new[] { "100 -3000.00", "400 3000.00" }, Ledger(IDAB, Documents.Save(site, "inv", "S1", "2020-06-30", "IDAcctSettle", bank.ToString())));
            Assert.Contains("Personal Expenses", site.GetText("/Bill/PersonalExpense.aspx"));
            Documents.Line(site, "exp", 1, Documents.Account(IDAB, "201"), 40);
            Assert.Equal(new[] { "201 40.00", "402 -40.00" }, Ledger(IDAB, Documents.Save(site, "exp", "X1", "2020-07-01", "IDAcctSettle", Documents.Account(IDAB, "402").ToString())));
            Assert.Contains("Other Recordings", site.GetText("/Bill/PersonalVoucher.aspx"));
            Documents.Line(site, "vou", 1, Documents.Account(IDAB, "401"), 100);
            Documents.Line(site, "vou", 2, bank, -100);
            Assert.Equal(new[] { "401 100.00", "400 -100.00" }, Ledger(IDAB, Documents.Save(site, "vou", "T-001", "2020-07-02")));
        }

        [Fact]
        public void J31_J33_J34_ListsPrintOpensAndDeletesABillWithItsSettlements()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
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

            Assert.Equal("/Bill/InvoiceEdit.aspx?type=inv&ID=" + sales[0], Site.Location(site.Get("/Bill/BillRedit.aspx?ID=" + sales[0])));
            site.GetText("/Bill/InvoiceGeneral.aspx?type=inv");
            Documents.Line(site, "inv", 1, Documents.Account(IDAB, "6000"), 10);
            long cash = Documents.Save(site, "inv", "CS1", "2020-04-03", "IDAcctSettle", Documents.Account(IDAB, "2500").ToString());
            Assert.Equal("/Bill/InvoiceGeneral.aspx?type=inv&ID=" + cash, Site.Location(site.Get("/Bill/BillRedit.aspx?ID=" + cash)));

            Assert.Contains("\"url\"", site.Post("/Ajax/DoBill/DeleteBillAll.ashx", "type", "Sal", "id", sales[0].ToString()));
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TBill where FIDBill in (@p0, @p1)", sales[0], receipt));
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TBillEntryAccount where FIDBill in (@p0, @p1)", sales[0], receipt));
            Assert.Equal(1, (int)Site.Scalar("select count(*) from TBill where FIDBill = @p0", sales[1]));
        }

        [Fact]
        public void J36_J38_RecurringInvoiceRepeatsUntilItsEndAndStopsOnlyWhenNoRepeatIsSettled()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            site.GetText("/Bill/InvoiceEdit.aspx?type=inv");
            Documents.Line(site, "inv", 1, Documents.Account(IDAB, "6000"), 100);
            long rent = Documents.Save(site, "inv", "RENT", "2020-01-31", "IDBE", Documents.Id("TBusinessEntity", IDAB, "C001").ToString(),
                "IsRecurring", "1", "Frequency", "monthly", "End", "2020-04-30", "RecurringDesc", "office rent");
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
        public void J40_J32_J37_J39_QuotationItemLinesSavePrintRepeatAndStop()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long item = Documents.Id("TInventory", IDAB, "I001");
            Assert.Contains("Quotation", site.GetText("/Bill/OrderEdit.aspx?type=so"));
            Assert.Contains("Success", site.Post("/Ajax/DoBill/DoOrderAcct.ashx?oper=Add", "type", "so", "EntryID", "1", "IDAccount", Documents.Account(IDAB, "6000").ToString()));
            site.Post("/Ajax/DoBill/DoOrderInv.ashx?oper=Add", "type", "so", "entryID", "1", "entryIDAcct", "1", "idInv", item.ToString(), "qty", "4", "unit", "20");
            site.Post("/Ajax/DoBill/DoOrderInv.ashx?oper=Add", "type", "so", "entryID", "2", "entryIDAcct", "1", "idInv", item.ToString(), "qty", "1", "unit", "5");
            // the first line 10% off, the second taken out
            site.Post("/Ajax/DoBill/DoOrderInv.ashx?oper=Edit", "type", "so", "entryID", "1", "entryIDAcct", "1", "idInv", item.ToString(), "qty", "4", "unit", "20", "discount", "10");
            Assert.Contains("\"Total\":72", site.Post("/Ajax/DoBill/DoOrderInv.ashx?oper=Delete", "type", "so", "EntryID", "2", "rate", "1", "gst", "6"));
            long quotation = Documents.Answer(site.Post("/Ajax/DoBill/SaveOrder.ashx", "type", "so", "NO", "Q001", "Date", "2020-02-03", "rate", "1", "gst", "6", "BEName", "Customer A",
                "IsRecurring", "1", "Frequency", "weekly", "End", "2020-02-17"));

            TOrder order = new Entities().TOrder.Single(c => c.FIDOrder == quotation);
            Assert.Equal(new object[] { Documents.Id("TBusinessEntity", IDAB, "C001"), 72m, 4.32m }, new object[] { order.FIDBE, order.FCurAmount, order.FTaxAmount });
            Assert.Contains("Total 76.32 USD", site.GetText("/Bill/OrderPrint.aspx?ID=" + quotation));
            Assert.Contains("value=\"Q002\"", site.GetText("/Bill/OrderEdit.aspx?type=so"));
            Assert.Contains("\"Q001\"", site.GetText("/Ajax/DoBill/GetBillList.ashx?type=so&rows=20&page=1"));

            Assert.Equal(2, (int)Site.Scalar("select count(*) from TOrder where FIDRecurringBy = @p0 and FIsRecurring = 2", quotation));
            Assert.Contains("\"Q001\",\"\",\"Weekly\"", site.GetText("/Ajax/DoBill/GetOrderRecurringList.ashx?type=so&showBE=yes&rows=20&page=1"));
            Assert.Contains("Success", site.Post("/Ajax/DoBill/DeleteOrderRecurring.ashx", "type", "So", "id", quotation.ToString()));
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TOrder where FIDRecurringBy = @p0", quotation));
        }

        [Fact]
        public void J35_AConsignmentInTurnsIntoAPurchase()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            Assert.Contains("consignment in", site.GetText("/Bill/InvoiceEdit.aspx?type=con"));
            Documents.Line(site, "pur", 1, Documents.Account(IDAB, "7000"), 0);
            Documents.Item(site, "pur", 1, Documents.Id("TInventory", IDAB, "I001"), 10, 3);
            long consignment = Documents.Save(site, "pur", "C1", "2020-03-01", "consign", "1", "BEName", "Supplier A");
            Assert.Equal("C1", Site.Scalar("select FNoBill from TConsign where FIDBill = @p0 and FIDAB = @p1", consignment, IDAB));
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TBill where FIDAB = @p0", IDAB));

            long purchase = Documents.Answer(site.Post("/Ajax/DoBill/ConsignToPur.ashx", "consignId", consignment.ToString()));
            Assert.Equal(new[] { "7000 30.00", "3100 -30.00" }, Ledger(IDAB, purchase));
            Assert.Equal(10m, Site.Scalar("select FQty from TBillEntryInv where FIDBill = @p0", purchase));
        }

        [Fact]
        public void SaveRefusesARepeatedNumberADateOutsideTheWindowAndNoLines()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            site.GetText("/Bill/InvoiceEdit.aspx?type=inv");
            Assert.Contains("There is no entry.", site.Post("/Ajax/DoBill/SaveBill.ashx", "type", "inv", "NO", "A1", "Date", "2020-01-01"));
            Documents.Line(site, "inv", 1, Documents.Account(IDAB, "6000"), 10);
            Documents.Save(site, "inv", "A1", "2020-01-01");
            Documents.Line(site, "inv", 1, Documents.Account(IDAB, "6000"), 10);
            Assert.Contains("This number is repeated.", site.Post("/Ajax/DoBill/SaveBill.ashx", "type", "inv", "NO", "A1", "Date", "2020-01-01"));
            Assert.Contains("The date must be between 2000-01-01 and 2020-12-31.", site.Post("/Ajax/DoBill/SaveBill.ashx", "type", "inv", "NO", "A2", "Date", "2021-01-01"));
            Assert.Equal(1, (int)Site.Scalar("select count(*) from TBill where FIDAB = @p0", IDAB));
        }
    }
}
