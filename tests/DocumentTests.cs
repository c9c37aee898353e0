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
