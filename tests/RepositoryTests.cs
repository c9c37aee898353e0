using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.DatabaseProvider;

namespace QuadaVan.Tests
{
    // The rules of Zero.DatabaseProvider's repositories, run against the SQL Server stand-in. Each test books into a
    // company of its own, made here with the chart of accounts, customer, supplier and item that it needs.
    public class RepositoryTests
    {
        private class Book
        {
            public long IDAB, Customer, Supplier, Item, Location;
            public readonly Dictionary<string, long> Acct = new Dictionary<string, long>();
        }

        private static Book NewBook()
        {
            Entities db = new Entities();
            TAccountBook book = new TAccountBook { FName = "Repository test", FEmail = Site.NewEmail(), FCountry = "United States", FJoinDate = DateTime.Now, FIsValid = 1 };
            db.AddToTAccountBook(book);
            db.SaveChanges();
            Book b = new Book { IDAB = book.FIDAB };
            string[] natures = { AccountNature.Cash, AccountNature.AccountsReceivable, AccountNature.Inventory, AccountNature.AccountsPayable, AccountNature.TaxPayable,
                AccountNature.Equity, AccountNature.Revenue, AccountNature.SalesReturn, AccountNature.COGS, AccountNature.Expenses };
            var accounts = natures.Select((n, i) => new TAccount { FIDAB = b.IDAB, FNO = (1000 + 100 * i).ToString(), FName = n, FNONature = n, FDC = 1 }).ToList();
            accounts.ForEach(db.AddToTAccount);
            TBusinessEntity customer = new TBusinessEntity { FIDAB = b.IDAB, FNO = "C001", FName = "Customer A", FType = -1 };
            TBusinessEntity supplier = new TBusinessEntity { FIDAB = b.IDAB, FNO = "S001", FName = "Supplier A", FType = BusinessType.Supplier };
            TLocation location = new TLocation { FIDAB = b.IDAB, FNO = "L1", FName = "Main" };
            db.AddToTBusinessEntity(customer);
            db.AddToTBusinessEntity(supplier);
            db.AddToTLocation(location);
            db.SaveChanges();
            TInventory item = new TInventory { FIDAB = b.IDAB, FNO = "A001", FName = "Apple", FUnit = "pcs", FIDLocation = location.FIDLocation, FPeriodFrom = new DateTime(1900, 1, 1), FPeriodTo = new DateTime(1900, 1, 1) };
            db.AddToTInventory(item);
            db.SaveChanges();
            accounts.ForEach(a => b.Acct[a.FNONature] = a.FIDAcct);
            b.Customer = customer.FIDBE;
            b.Supplier = supplier.FIDBE;
            b.Location = location.FIDLocation;
            b.Item = item.FIDInv;
            return b;
        }

        // a bill as the pages hand it over: session lines numbered by EntryID, saved under the same DBEntryID
        private static Bill NewBill(Book b, string type, string no, DateTime date, long idbe)
        {
            return new Bill { IDAB = b.IDAB, BillType = type, NoBill = no, Date = date, IDBE = idbe, Cur = "USD", Rate = 1, NatureCur = "USD", Desc = no, UserNo = "admin",
                OrderNO = "", BEOrderNO = "", DeliveryNO = "", PackingListNO = "", Start = new DateTime(1900, 1, 1), End = new DateTime(1900, 1, 1),
                AccountEntries = new List<BillEntryAccount>(), InventoryEntries = new List<BillEntryInv>() };
        }

        private static BillEntryAccount Line(Book b, long entryID, string nature, short dc, decimal amount, short entryType = EntryType.Common)
        {
            return new BillEntryAccount { IDAB = b.IDAB, EntryID = entryID, DBEntryID = entryID, IDAcct = b.Acct[nature], NoNature = nature, DC = dc, EntryType = entryType,
                Amount = amount, CurAmount = amount, Cur = "USD", Rate = 1, Desc = nature, RefNo = "", SettleType = "" };
        }

        private static BillEntryInv Item(Book b, long accountEntryID, string type, decimal qty, decimal price, int inout)
        {
            return new BillEntryInv { AccountEntryID = accountEntryID, DBAccountEntryID = accountEntryID, BillType = type, IDInv = b.Item, IDLocation = b.Location, Location = "Main",
                Qty = qty, Price = price, Amount = qty * price, CurAmount = qty * price, Inout = inout, TaxRate = 5, Tax = qty * price * 5 / 100, Desc = "", RefNo = "", SettleType = "" };
        }

        private static long Save(Book b, string type, string no, DateTime date, long idbe, params object[] lines)
        {
            Bill bill = NewBill(b, type, no, date, idbe);
            bill.AccountEntries.AddRange(lines.OfType<BillEntryAccount>());
            bill.InventoryEntries.AddRange(lines.OfType<BillEntryInv>());
            for (int i = 0; i < bill.InventoryEntries.Count; i++)
            {
                bill.InventoryEntries[i].EntryID = i + 1;
            }
            bill.Amount = bill.CurAmount = bill.AccountEntries.Where(e => e.EntryType == EntryType.Common).Sum(e => e.Amount);
            bill.TaxAmount = bill.InventoryEntries.Sum(e => e.Tax);
            return new BillRepository().SaveBill(bill);
        }

        private static long Voucher(Book b, string no, DateTime date, string debit, string credit, decimal amount)
        {
            return Save(b, BusinessType.Voucher, no, date, -1, Line(b, 1, debit, EntryDC.Debit, amount), Line(b, 2, credit, EntryDC.Credit, amount));
        }

        private static long Invoice(Book b, string no, DateTime date, decimal qty, decimal price)
        {
            decimal amount = qty * price, tax = amount * 5 / 100;
            return Save(b, BusinessType.Invoice, no, date, b.Customer, Line(b, 1, AccountNature.Revenue, EntryDC.Credit, amount), Item(b, 1, BusinessType.Invoice, qty, price, -1),
                Line(b, 2, AccountNature.TaxPayable, EntryDC.Credit, tax, EntryType.Settle), Line(b, 3, AccountNature.AccountsReceivable, EntryDC.Debit, amount + tax, EntryType.Settle));
        }

        private static long Purchase(Book b, string no, DateTime date, decimal qty, decimal price)
        {
            return Save(b, BusinessType.Purchase, no, date, b.Supplier, Line(b, 1, AccountNature.Inventory, EntryDC.Debit, qty * price), Item(b, 1, BusinessType.Purchase, qty, price, 1),
                Line(b, 2, AccountNature.AccountsPayable, EntryDC.Credit, qty * price, EntryType.Settle));
        }

        private static int Count(string table, long idab, long idbill)
        {
            return (int)Site.Scalar("select count(*) from " + table + " where FIDAB = @p0 and FIDBill = @p1", idab, idbill);
        }

        [Fact]
        public void SavedBillReadsBackWithItsLinesAndDeleteRemovesThem()
        {
            Book b = NewBook();
            BillRepository bills = new BillRepository();
            Assert.False(bills.BillIsExist(b.IDAB, BusinessType.Invoice, "INV001"));

            long id = Save(b, BusinessType.Invoice, "INV001", new DateTime(2024, 3, 5), b.Customer,
                Line(b, 1, AccountNature.Revenue, EntryDC.Credit, 40), Item(b, 1, BusinessType.Invoice, 3, 10, -1), Item(b, 1, BusinessType.Invoice, 2, 5, -1),
                Line(b, 2, AccountNature.Revenue, EntryDC.Credit, 15),
                Line(b, 3, AccountNature.Expenses, EntryDC.Credit, 0),      // no amount and no items: not stored
                Line(b, 4, AccountNature.AccountsReceivable, EntryDC.Debit, 55, EntryType.Settle));

            Assert.True(bills.BillIsExist(b.IDAB, BusinessType.Invoice, "INV001"));
            Assert.False(bills.BillIsExist(b.IDAB, BusinessType.Purchase, "INV001"));
            Bill bill = bills.GetBillById(b.IDAB, id);
            Assert.Equal("INV001", bill.NoBill);
            Assert.Equal("Customer A", bill.BEName);
            Assert.Equal(new[] { "1:Revenue:-40.00", "2:Revenue:-15.00", "4:AccountsReceivable:55.00" },
                bill.AccountEntries.Select(e => e.EntryID + ":" + e.AcctName + ":" + (e.Amount * e.DC)).ToArray());
            Assert.Equal(new[] { "1:3x10", "1:2x5" }, bill.InventoryEntries.Select(e => e.AccountEntryID + ":" + e.Qty.ToString("0.##") + "x" + e.Price.ToString("0.##")).ToArray());
            Assert.All(bill.InventoryEntries, e => Assert.Equal(b.Item, e.IDInv));

            bills.DeleteBill(b.IDAB, id);
            Assert.Null(new BillRepository().GetBillById(b.IDAB, id));
            Assert.False(bills.BillIsExist(b.IDAB, BusinessType.Invoice, "INV001"));
            Assert.Equal(0, Count("TBillEntryAccount", b.IDAB, id) + Count("TBillEntryInv", b.IDAB, id));
        }

        [Fact]
        public void RecurringBillIsRepeatedFromItsStartUntilTheEndAndReplacedWhenSavedAgain()
        {
            Book b = NewBook();
            BillRepository bills = new BillRepository();
            Bill bill = NewBill(b, BusinessType.Invoice, "RENT", new DateTime(2024, 1, 31), b.Customer);
            bill.AccountEntries.Add(Line(b, 1, AccountNature.Revenue, EntryDC.Credit, 50));
            bill.AccountEntries.Add(Line(b, 2, AccountNature.AccountsReceivable, EntryDC.Debit, 50, EntryType.Settle));
            bill.IsRecurring = 1;
            bill.Frequency = "monthly";
            bill.End = new DateTime(2024, 4, 30);
            long id = bills.SaveBillRecurring(bill);

            Func<string[]> occurrences = () => new Entities().TBill.Where(c => c.FIDAB == b.IDAB && c.FIDRecurringBy == id && c.FIsRecurring == 2)
                .OrderBy(c => c.FDate).ToList().Select(c => c.FNoBill + " " + c.FDate.ToString("yyyy-MM-dd")).ToArray();
            // months are counted from the start date: 31 Jan, 29 Feb, 31 Mar, 30 Apr
            Assert.Equal(new[] { "RENT@01 2024-02-29", "RENT@02 2024-03-31", "RENT@03 2024-04-30" }, occurrences());
            long first = new Entities().TBill.First(c => c.FIDAB == b.IDAB && c.FNoBill == "RENT@01").FIDBill;
            Assert.Equal(2, Count("TBillEntryAccount", b.IDAB, first));
            QueryKeyBillList key = new QueryKeyBillList { IDAB = b.IDAB, BusyType = BusinessType.Invoice, ShowBE = "yes", StartDate = DateTime.MinValue, EndDate = DateTime.MaxValue, Page = 1, RowNum = 10 };
            Assert.Equal(new[] { "RENT" }, bills.GetRecurringList(key, out key).Select(c => c.NoBill).ToArray());

            bill = NewBill(b, BusinessType.Invoice, "RENT", new DateTime(2024, 1, 31), b.Customer);
            bill.IDBill = id;
            bill.AccountEntries.Add(Line(b, 1, AccountNature.Revenue, EntryDC.Credit, 60));
            bill.IsRecurring = 1;
            bill.Frequency = "weekly";
            bill.End = new DateTime(2024, 2, 14);
            Assert.Equal(id, new BillRepository().SaveBillRecurring(bill));
            Assert.Equal(new[] { "RENT@01 2024-02-07", "RENT@02 2024-02-14" }, occurrences());
            Assert.Equal(0, Count("TBillEntryAccount", b.IDAB, first));

            // a recurring consignment repeats in the consignment ledger
            bill = NewBill(b, BusinessType.Purchase, "CONS", new DateTime(2024, 1, 1), b.Supplier);
            bill.AccountEntries.Add(Line(b, 1, AccountNature.Inventory, EntryDC.Debit, 10));
            bill.IsRecurring = 1;
            bill.Frequency = "weekly";
            bill.End = new DateTime(2024, 1, 8);
            bills.SaveBillRecurring(bill, true);
            Assert.True(bills.BillIsExist(b.IDAB, BusinessType.Purchase, "CONS@01", true));
            Assert.False(bills.BillIsExist(b.IDAB, BusinessType.Purchase, "CONS@01"));
        }

        [Fact]
        public void BalanceSheetAndProfitAndLossTotalTheVouchersByAccount()
        {
            Book b = NewBook();
            Voucher(b, "V1", new DateTime(2023, 6, 1), AccountNature.Cash, AccountNature.Equity, 1000);
            Voucher(b, "V2", new DateTime(2023, 9, 1), AccountNature.Cash, AccountNature.Revenue, 300);
            Voucher(b, "V3", new DateTime(2024, 2, 1), AccountNature.Cash, AccountNature.Revenue, 500);
            Voucher(b, "V4", new DateTime(2024, 3, 1), AccountNature.Expenses, AccountNature.Cash, 120);
            Voucher(b, "V5", new DateTime(2024, 3, 15), AccountNature.SalesReturn, AccountNature.Cash, 20);
            Voucher(b, "V6", new DateTime(2025, 1, 10), AccountNature.Expenses, AccountNature.Cash, 999);
            ReportRepository reports = new ReportRepository();
            Func<IEnumerable<ReportAccount>, string[]> show = list => list.OrderBy(a => a.NO).Select(a => a.NONature + " " + a.CurAmount1 + " " + a.CurAmount2).ToArray();

            // the balance at a date (debit positive) and a year before it
            Assert.Equal(new[] { "Cash 1660.00 1300.00", "Equity -1000.00 -1000.00", "Revenue -800.00 -300.00", "SalesReturn 20.00 0", "Expenses 120.00 0" },
                show(reports.GetBL(b.IDAB, new DateTime(2024, 12, 31))));
            // the result accounts of a period (income positive) and of the same period a year before
            Assert.Equal(new[] { "Revenue 500.00 300.00", "SalesReturn -20.00 0", "Expenses -120.00 0" },
                show(reports.GetPL(b.IDAB, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31))));
            // the period's result as the sum of debits less credits of those accounts
            Assert.Equal(-360m, reports.GetRetainedEarnings(b.IDAB, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)));
        }

        [Fact]
        public void FlowReportCostsSalesByMovingAverageFifoAndLifo()
        {
            Book b = NewBook();
            Purchase(b, "P1", new DateTime(2024, 1, 5), 10, 10);
            Purchase(b, "P2", new DateTime(2024, 1, 10), 10, 13);
            Invoice(b, "S1", new DateTime(2024, 1, 15), 15, 20);
            Purchase(b, "P3", new DateTime(2024, 1, 20), 5, 16);
            Invoice(b, "S2", new DateTime(2024, 1, 25), 6, 20);

            List<FlowReportEntry> flow = new ReportRepository().GetFlowReport(b.IDAB, DateTime.MinValue, new DateTime(2024, 12, 31), "All", "All", "All", "All");
            // S1: average 230/20 = 11.5; FIFO 10 x 10 + 5 x 13; LIFO 10 x 13 + 5 x 10
            // S2: average (57.50 + 80)/10 = 13.75; FIFO 5 x 13 + 1 x 16; LIFO 5 x 16 + 1 x 10
            Assert.Equal(new[] { "P1 10 100.00 100.00 100.00", "P2 10 130.00 130.00 130.00", "S1 -15 172.50 165.00 180.00", "P3 5 80.00 80.00 80.00", "S2 -6 82.50 81.00 90.00" },
                flow.Select(e => e.BillNO + " " + (e.InOut * e.Qty).ToString("0") + " " + e.Cost + " " + e.CostFIFO + " " + e.CostLIFO).ToArray());
            Assert.All(flow, e => Assert.Equal("Main", e.Location));
        }

        [Fact]
        public void ReceiptSettlesTheInvoiceAndTakesBackReturnedGoods()
        {
            Book b = NewBook();
            long invoice = Invoice(b, "INV9", new DateTime(2024, 2, 1), 5, 20);
            long invoiceItem = new Entities().TBillEntryInv.First(c => c.FIDAB == b.IDAB && c.FIDBill == invoice).FIDBillEntryInv;
            Func<string, DateTime, Bill> receipt = (no, date) =>
            {
                Bill r = NewBill(b, BusinessType.Receipt, no, date, b.Customer);
                r.IDAcctARAP = b.Acct[AccountNature.AccountsReceivable];
                r.IDAcctReturn = b.Acct[AccountNature.SalesReturn];
                r.IDAcctTax = b.Acct[AccountNature.TaxPayable];
                r.AccountEntries.Add(Line(b, 1, AccountNature.Cash, EntryDC.Debit, 60, EntryType.Settle));
                BillEntryAccount settle = Line(b, 2, AccountNature.AccountsReceivable, EntryDC.Credit, 60);
                settle.IDBill = invoice;
                r.AccountEntries.Add(settle);
                r.InventoryEntries.Add(new BillEntryInv { IDBillEntryInv = invoiceItem, Qty = 2 });
                return r;
            };
            // a receipt may not be dated before the invoice it settles
            Assert.Throws<Exception>(() => new BillRepository().SaveSettle(receipt("REC0", new DateTime(2024, 1, 31))));

            long id = new BillRepository().SaveSettle(receipt("REC9", new DateTime(2024, 2, 10)));
            Entities db = new Entities();
            // 2 x 20 back with 5% tax: sales return 40 and tax 2 against 42 of the receivable, besides the 60 paid
            Assert.Equal(new[] { "AccountsReceivable -42.00", "AccountsReceivable -60.00", "Cash 60.00", "SalesReturn 40.00", "TaxPayable 2.00" },
                db.TBillEntryAccount.Where(c => c.FIDAB == b.IDAB && c.FIDBill == id).ToList()
                    .Select(c => b.Acct.Single(a => a.Value == c.FIDAcct).Key + " " + (c.FCurAmount * c.FDC)).OrderBy(x => x, StringComparer.Ordinal).ToArray());
            Assert.Equal(102m, db.TBill.Single(c => c.FIDBill == invoice).FPayAmount);
            Assert.Equal(102m, db.TBill.Single(c => c.FIDBill == id).FCurAmount);
            Assert.Equal(2m, db.TBillEntryInv.Single(c => c.FIDBillEntryInv == invoiceItem).FReturnQty);
            TBillEntryInv back = db.TBillEntryInv.Single(c => c.FIDBill == id);
            Assert.Equal(new object[] { 1, 2m, invoiceItem }, new object[] { back.FInout, back.FQty, back.FReturnEntryID });
            Assert.Equal(new[] { "REC9" }, new BillRepository().GetSettleBill(b.IDAB, BusinessType.Receipt, invoice).Select(c => c.NoBill).ToArray());
        }

        [Fact]
        public void AgingReportShowsWhatEachCustomerStillOwesFromItsDueDate()
        {
            Book b = NewBook();
            long invoice = Invoice(b, "INV7", new DateTime(2024, 5, 1), 4, 25);
            Entities db = new Entities();
            db.TBill.Single(c => c.FIDBill == invoice).FCreditTerm = 30;
            db.SaveChanges();
            ReportRepository reports = new ReportRepository();

            AgingReportEntry due = reports.GetAgingReport(b.IDAB, BusinessType.Invoice, new DateTime(2024, 6, 10), "C001", "C001", 0, "", "").Single();
            Assert.Equal(new object[] { "INV7", "C001", "Customer A", 105m, new DateTime(2024, 5, 31), 10 },
                new object[] { due.BillNO, due.BENO, due.BEName, due.Amount, due.DueDate, due.RemainDay });
            Assert.Empty(reports.GetAgingReport(b.IDAB, BusinessType.Invoice, new DateTime(2024, 6, 10), "C002", "C999", 0, "", ""));
            Assert.Empty(reports.GetAgingReport(b.IDAB, BusinessType.Invoice, new DateTime(2024, 4, 30), "", "", 0, "", ""));
        }

        [Fact]
        public void TransactionSummaryListsEachBillOfThePeriodOrOfTheSearchedNumberOnce()
        {
            Book b = NewBook();
            long invoice = Invoice(b, "INV-A", new DateTime(2024, 5, 2), 1, 10);
            long voucher = Voucher(b, "V-1", new DateTime(2024, 5, 20), AccountNature.Expenses, AccountNature.Cash, 30);
            Voucher(b, "V-2", new DateTime(2024, 7, 1), AccountNature.Expenses, AccountNature.Cash, 40);
            Bill journal = NewBill(b, BusinessType.QTVoucher, "GJ", new DateTime(2024, 7, 2), -1);
            journal.AccountEntries.Add(Line(b, 1, AccountNature.Cash, EntryDC.Debit, 5));
            journal.AccountEntries.Add(Line(b, 2, AccountNature.Equity, EntryDC.Credit, 5));
            journal.AccountEntries.ForEach(e => { e.VoucherNo = "JV-7"; e.Date = new DateTime(2024, 7, 2); });
            long general = new BillRepository().SaveBill(journal);
            ReportRepository reports = new ReportRepository();
            Func<DataTable, string[]> show = t => t.Rows.Cast<DataRow>().Select(r => r["fidbe"] + " " + r["fidbill"] + " " + r["fbilltype"]).OrderBy(s => s).ToArray();

            Assert.Equal(new[] { "-1 " + voucher + " vou", b.Customer + " " + invoice + " inv" }.OrderBy(s => s).ToArray(),
                show(reports.GetTS(b.IDAB, new DateTime(2024, 5, 1), new DateTime(2024, 5, 31))));
            Assert.Equal(new[] { "-1 " + voucher + " vou" }, show(reports.GetTS(b.IDAB, "v-1")));
            Assert.Equal(new[] { "-1 " + general + " qtvou" }, show(reports.GetTS(b.IDAB, "JV-7")));
            Assert.Empty(show(reports.GetTS(b.IDAB, "O'Neil")));
        }

        [Fact]
        public void FixedAssetsAreStoredEditedAndKeepTheirNatureInUse()
        {
            long idab = NewBook().IDAB;
            SQLSaveData save = new SQLSaveData();
            SQLGetData get = new SQLGetData();
            Assert.Equal(1, save.AddFixedAssetsNature(idab, "MAC", "Machines", 20, 1));
            Assert.Equal(1, save.AddFixedAssets(idab, "FA1", "MAC", new DateTime(2024, 1, 1), 1000, "Lathe", 0));
            Assert.Equal(1, save.EditFixedAssets(idab, "FA1", "MAC", new DateTime(2024, 2, 1), 1200, "Lathe 2", 10));
            Assert.Equal(0, save.EditFixedAssets(idab, "FA9", "MAC", new DateTime(2024, 2, 1), 1, "", 0));

            DataRow asset = get.FixedAssets(idab).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "FA1", "MAC", new DateTime(2024, 2, 1), 1200m, "Lathe 2", 10m },
                new[] { "fassetscode", "fnaturecode", "facquiredate", "facquirecost", "fdescription", "frate" }.Select(c => asset[c]).ToArray());
            Assert.Equal("Machines", get.FixedAssetsNature(idab).Rows[0]["FName"]);
            Assert.Equal(20d, get.GetDpreRate(idab, "MAC"));
            Assert.Equal(1, get.GetDpreMethod(idab, "MAC"));
            Assert.True(get.NatureHasAssets(idab, "MAC"));

            Assert.Equal(1, save.DelFixedAssets(idab, "FA1"));
            Assert.False(get.NatureHasAssets(idab, "MAC"));
            Assert.Equal(1, save.DelFixedAssetsNature(idab, "MAC"));
            Assert.Equal(0, get.FixedAssetsNature(idab).Rows.Count);
        }
    }
}
