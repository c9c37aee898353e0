using System;
using System.Text.RegularExpressions;
using Xunit;
using Zero.DatabaseProvider;

namespace QuadaVan.Tests
{
    // The stock allocation and consignment jobs, driven over HTTP on the running site, each in a company of its
    // own with the items, categories, colours, sizes and locations that sign-up seeds.
    public class AllocationTests
    {
        private readonly Site site;
        private readonly long IDAB;

        public AllocationTests()
        {
            site = Documents.Company(out IDAB);
        }

        // a number of this company's rows
        private long Id(string sql)
        {
            return Convert.ToInt64(Site.Scalar(sql, IDAB));
        }

        // what an edit page shows in the cell of an item and a category, colour, size or location
        private static string Cell(string page, string id)
        {
            Match cell = Regex.Match(page, "id=\"" + id + "\">([^<]*)</td>");
            Assert.True(cell.Success, id);
            return cell.Groups[1].Value.Trim();
        }

        private static string Number(string page)
        {
            return Regex.Match(page, "name=\"NO\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        private void Ok(string answer)
        {
            Assert.Contains("\"type\":\"Success\"", answer);
        }

        // moves 4 of the first item from the first to the last category, colour, size or location (column of table), saves
        // the bill with the other item's own one (txt_), lists, opens and deletes it
        private void Allocate(string kind, string table, string column, string qtyHandler, string saveHandler, string deleteHandler, string numberKind)
        {
            site.StartTrial();
            Assert.Contains("/Bill/AllList.aspx?type=" + kind, site.GetText("/Main/Index.aspx"));
            Assert.Contains("/Bill/" + kind + "Edit.aspx", site.GetText("/Bill/AllList.aspx?type=" + kind));
            long inv = Id("select min(FIDInv) from TInventory where FIDAB = @p0"), other = Id("select max(FIDInv) from TInventory where FIDAB = @p0");
            long from = Id("select min(" + column + ") from " + table + " where FIDAB = @p0"), to = Id("select max(" + column + ") from " + table + " where FIDAB = @p0");
            Assert.Equal("", Cell(site.GetText("/Bill/" + kind + "Edit.aspx"), "t_" + inv + "_" + to));

            Ok(site.Post("/Ajax/DoBill/" + qtyHandler + ".ashx?IDInv=" + inv + "&IDBill=0", "a", from + ",-4", "b", to + ",4"));
            Ok(site.Post("/Ajax/DoBill/" + saveHandler + ".ashx", "IDBill", "0", "NO", "AL001", "Date", "01/12/2026", "txt_" + other, to.ToString()));
            Assert.Equal(to, Convert.ToInt64(Site.Scalar("select " + column + " from TInventory where FIDInv = @p0", other)));
            Assert.Equal("AL002", Site.Scalar("select FValue from TSystemProfile where FIDAB = @p0 and FSystemType = @p1", IDAB, numberKind));

            string list = site.GetText("/Ajax/DoBill/GetBillList" + kind + ".ashx?showBE=yes&rows=20&page=1&sdate=01/12/2026");
            long bill = long.Parse(Regex.Match(list, "\"AL001\",\"01/12/2026\",(\\d+)").Groups[1].Value);
            string page = site.GetText("/Bill/" + kind + "Edit.aspx?ID=" + bill);
            Assert.Equal("AL001", Number(page));
            Assert.Equal("-4", Cell(page, "t_" + inv + "_" + from));
            Assert.Equal("4", Cell(page, "t_" + inv + "_" + to));
            Assert.Equal("AL002", Number(site.GetText("/Bill/" + kind + "Edit.aspx")));

            Ok(site.Post("/Ajax/DoBill/" + deleteHandler + ".ashx?ID=" + bill));
            Assert.Contains("\"records\":0", site.GetText("/Ajax/DoBill/GetBillList" + kind + ".ashx?showBE=yes&rows=20&page=1"));
            Assert.Equal("", Cell(site.GetText("/Bill/" + kind + "Edit.aspx"), "t_" + inv + "_" + to));
        }

        [Fact]
        public void AllocatesStockByCategory()
        {
            Ok(site.Post("/Ajax/Base/SaveCategory.ashx", "ID", "0", "Name", "Spare parts"));
            Allocate("Category", "TCategory", "FIDCategory", "SaveInoutQtyCategory", "SaveCategoryBill", "DeleteCategoryBill", "AlLocationCate");
        }

        [Fact]
        public void AllocatesStockByColour()
        {
            Allocate("Color", "TColor", "FIDColor", "SaveInoutQtyColor", "SaveColorBill", "DeleteColorBill", "AlLocationColor");
        }

        [Fact]
        public void AllocatesStockBySize()
        {
            Allocate("Size", "TSize", "FIDSize", "SaveInoutQtySize", "SaveSizeBill", "DeleteSizeBill", "AlLocationSize");
        }

        [Fact]
        public void AllocatesStockByLocation()
        {
            Allocate("Location", "TLocation", "FIDLocation", "SaveConsignmentInoutQtyLocation", "SaveLocationBill", "DeleteLocationBill", "AlLocationLocation");
        }
        [Fact]
        public void AllocatesConsignmentStockAndShowsTheConsignmentIn()
        {
            site.StartTrial();
            long inv = Id("select min(FIDInv) from TInventory where FIDAB = @p0"), from = Id("select min(FIDLocation) from TLocation where FIDAB = @p0"),
                to = Id("select max(FIDLocation) from TLocation where FIDAB = @p0");
            Documents.Line(site, "pur", 1, Documents.Account(IDAB, "2400"), 0);
            Assert.Contains("Success", site.Post("/Ajax/DoBill/AddInvEntries.ashx", "type", "pur", "entryIDAcct", "1", "idInv", inv.ToString(), "qty", "8", "unit", "3",
                "idLocation", from.ToString(), "location", "Warehouse A", "consign", "1"));
            Documents.Save(site, "pur", "PC-1", "2020-11-20", "BEName", "Supplier A");
            Assert.Contains("PC-1", site.GetText("/Bill/LocationDetail.aspx?InvID=" + inv + "&date=01/12/2026"));
            Assert.Equal("8", Cell(site.GetText("/Bill/ConInLocationEdit.aspx"), "tc_" + inv + "_" + from));

            Ok(site.Post("/Ajax/DoBill/SaveConsignmentInoutQtyLocation.ashx?IDInv=" + inv + "&IDBill=0&IsCon=1", "a", from + ",-3", "b", to + ",3"));
            Ok(site.Post("/Ajax/DoBill/SaveConsignmentInoutQtyLocation.ashx?IDInv=" + inv + "&IDBill=0&IsCon=0", "a", to + ",2"));
            Ok(site.Post("/Ajax/DoBill/SaveConLocationBill.ashx", "IDBill", "0", "NO", "CL001", "Date", "01/12/2026"));
            Ok(site.Post("/Ajax/DoBill/SaveConsignmentInoutQtyLocation.ashx?IDInv=" + inv + "&IDBill=0&IsCon=0", "a", to + ",1"));
            Ok(site.Post("/Ajax/DoBill/SaveConLocationBill.ashx", "IDBill", "0", "NO", "CL002", "Date", "02/12/2026"));
            Assert.Contains("\"records\":2", site.GetText("/Ajax/DoBill/GetBillListConLocation.ashx?showBE=yes&rows=20&page=1"));

            long bill = Id("select FIDBillLocation from TConsignLocation where FIDAB = @p0 and FBillNo = 'CL001'");
            Assert.Equal("CL001", Number(site.GetText("/Bill/ConsignmentLocationEdit.aspx?ID=" + bill)));
            string page = site.GetText("/Bill/ConsignmentLocationEdit.aspx?Date=01/12/2026");
            Assert.Equal("5", Cell(page, "tc_" + inv + "_" + from));
            Assert.Equal("3", Cell(page, "tc_" + inv + "_" + to));
            Assert.Equal("2", Cell(page, "t_" + inv + "_" + to));
            Assert.Equal("3", Cell(site.GetText("/Bill/ConsignmentLocationEdit.aspx?Date=02/12/2026"), "t_" + inv + "_" + to));
            Assert.Equal(5m, Convert.ToDecimal(Site.Scalar("select FQty from TConsignLocationTotal where FIDBillLocation = @p0 and FIDLocation = @p1", bill, to)));

            Ok(site.Post("/Ajax/DoBill/DeleteConLocationBill.ashx?ID=" + bill));
            Assert.Equal(0L, Id("select count(*) from TConsignLocationEntry where FIDAB = @p0 and FIDBillLocation = " + bill)
                + Id("select count(*) from TConsignLocationTotal where FIDAB = @p0 and FIDBillLocation = " + bill));
            Assert.Equal("1", Cell(site.GetText("/Bill/ConOutLocationEdit.aspx?Date=02/12/2026"), "t_" + inv + "_" + to));
        }

        [Fact]
        public void TheQuantitiesAtADateAddUpTheBillsUpToIt()
        {
            site.StartTrial();
            long inv = Id("select min(FIDInv) from TInventory where FIDAB = @p0"), category = Id("select min(FIDCategory) from TCategory where FIDAB = @p0"),
                colour = Id("select min(FIDColor) from TColor where FIDAB = @p0");
            site.GetText("/Bill/InvoiceGeneral.aspx?type=pur");
            Documents.Line(site, "pur", 1, Documents.Account(IDAB, "7000"), 0);
            Documents.Item(site, "pur", 1, inv, 10, 4);
            Documents.Save(site, "pur", "P001", "2020-03-08", "IDAcctSettle", Documents.Account(IDAB, "2500").ToString());
            string[] dates = { "01/12/2020", "05/12/2020" }, quantities = { "5", "-2" };
            for (int i = 0; i < 2; i++)
            {
                site.GetText("/Bill/CategoryEdit.aspx");
                site.GetText("/Bill/ColorEdit.aspx");
                Ok(site.Post("/Ajax/DoBill/SaveInoutQtyCategory.ashx?IDInv=" + inv + "&IDBill=0", "a", category + "," + quantities[i]));
                Ok(site.Post("/Ajax/DoBill/SaveCategoryBill.ashx", "IDBill", "0", "NO", "CA00" + i, "Date", dates[i]));
                Ok(site.Post("/Ajax/DoBill/SaveInoutQtyColor.ashx?IDInv=" + inv + "&IDBill=0", "a", colour + "," + quantities[i]));
                Ok(site.Post("/Ajax/DoBill/SaveColorBill.ashx", "IDBill", "0", "NO", "CO00" + i, "Date", dates[i]));
            }
            foreach (string kind in new[] { "Category", "Color" })
            {
                string id = "t_" + inv + "_" + (kind == "Category" ? category : colour);
                Assert.Equal("0", Cell(site.GetText("/Bill/" + kind + "Edit.aspx?Date=01/03/2020"), "q_" + inv));
                string page = site.GetText("/Bill/" + kind + "Edit.aspx?Date=30/11/2020");
                Assert.Equal("10", Cell(page, "q_" + inv));
                Assert.Equal("", Cell(page, id));
                Assert.Equal("5", Cell(site.GetText("/Bill/" + kind + "Edit.aspx?Date=04/12/2020"), id));
                Assert.Equal("3", Cell(site.GetText("/Bill/" + kind + "Edit.aspx?Date=05/12/2020"), id));
            }
        }

        [Fact]
        public void ASaveIsRefusedWithoutQuantitiesOrNumberOrWithAnotherBillsNumber()
        {
            site.StartTrial();
            long inv = Id("select min(FIDInv) from TInventory where FIDAB = @p0"), category = Id("select min(FIDCategory) from TCategory where FIDAB = @p0");
            site.GetText("/Bill/CategoryEdit.aspx");
            Assert.Contains("Please enter the inventory.", site.Post("/Ajax/DoBill/SaveCategoryBill.ashx", "IDBill", "0", "NO", "CA001"));
            Ok(site.Post("/Ajax/DoBill/SaveInoutQtyCategory.ashx?IDInv=" + inv + "&IDBill=0", "a", category + ",5"));
            Assert.Contains("Please enter the number.", site.Post("/Ajax/DoBill/SaveCategoryBill.ashx", "IDBill", "0", "NO", ""));
            Ok(site.Post("/Ajax/DoBill/SaveCategoryBill.ashx", "IDBill", "0", "NO", "CA001"));
            Ok(site.Post("/Ajax/DoBill/SaveInoutQtyCategory.ashx?IDInv=" + inv + "&IDBill=0", "a", category + ",1"));
            Assert.Contains("This number is repeated.", site.Post("/Ajax/DoBill/SaveCategoryBill.ashx", "IDBill", "0", "NO", "CA001"));

            long bill = Id("select FIDBillCategory from TBillCategory where FIDAB = @p0");
            site.GetText("/Bill/CategoryEdit.aspx?ID=" + bill);
            Ok(site.Post("/Ajax/DoBill/SaveInoutQtyCategory.ashx?IDInv=" + inv + "&IDBill=" + bill, "a", category + ",7"));
            Ok(site.Post("/Ajax/DoBill/SaveCategoryBill.ashx", "IDBill", bill.ToString(), "NO", "CA001"));
            Assert.Equal(7m, Convert.ToDecimal(Site.Scalar("select sum(FQty) from TBillCategoryEntry where FIDAB = @p0", IDAB)));
            Assert.Equal(1L, Id("select count(*) from TBillCategory where FIDAB = @p0"));
        }

        [Fact]
        public void WithoutTheFunctionsZoneTheAllocationPagesSendToTheSubscription()
        {
            Assert.StartsWith("/Main/SubscribeReport.aspx", Site.Location(site.Get("/Bill/SizeEdit.aspx")));
            Assert.StartsWith("/Main/SubscribeReport.aspx", Site.Location(site.Get("/Bill/ConsignmentLocationEdit.aspx")));
        }
    }
}
