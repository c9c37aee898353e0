using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace QuadaVan.Tests
{
    // The jobs of base data, settings, users and access rights, driven over HTTP on the running site.
    public class BaseDataTests
    {
        private static long Id(string sql, params object[] parameters)
        {
            return Convert.ToInt64(Site.Scalar(sql, parameters));
        }

        [Fact]
        public void TheChartOfAccountsSearchesANumberRange()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            Assert.Contains("Chart of accounts", site.GetText("/Base/AccountList.aspx"));
            // the handler's fixed footer (amount 100) is not shown: grid.js shows the footers of the tables that ask for them,
            // the document lines, whose handlers sum the rows
            Assert.Contains("if (data.userdata && table.getAttribute(\"data-footer\"))", site.GetText("/Scripts/grid.js"));
            Assert.DoesNotContain("data-footer", site.GetText("/Base/AccountList.aspx"));
            Assert.Contains("<table id=\"billLines\" border=\"1\" data-footer=\"1\">", site.GetText("/Bill/InvoiceGeneral.aspx?type=inv"));
            string rows = site.GetText("/Ajax/Base/Accounts.ashx?rows=50&page=1&searchType=rangeNo&NoFrom=1000&NoTo=1200");
            Assert.Contains("\"1000\",\"Investment\"", rows);
            Assert.Contains("\"1200\"", rows);
            Assert.DoesNotContain("\"2300\"", rows);
        }

        [Fact]
        public void AccountsKeepTheirNumberNatureAndSingleControlAccounts()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            Assert.Contains("/Base/AccountEdit.aspx", site.Post("/Ajax/Base/SaveGroup.ashx", "ID", "0", "NO", "A1", "Name", "Assets"));
            long group = Id("select FIDAccountLevel from TAccountLevel where FIDAB = @p0 and FNO = 'A1'", IDAB);
            Assert.Contains("A1 Assets", site.GetText("/Ajax/Base/Groups.ashx"));

            Assert.Contains("/Base/AccountEdit.aspx", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", "0", "FIDAccountLevel", group.ToString(), "FNO", "1500", "FName", "Deposits", "FNONature", "CurrentAssets"));
            long account = Id("select FIDAcct from TAccount where FIDAB = @p0 and FNO = '1500'", IDAB);
            Assert.Equal(group, Id("select FIDAccountLevel from TAccount where FIDAcct = @p0", account));
            Assert.Contains("value=\"Deposits\"", site.GetText("/Base/AccountEdit.aspx?ID=" + account));
            Assert.Contains("A1 Assets", site.GetText("/Ajax/Base/Accounts.ashx?no=Deposits"));

            Assert.Contains("already exists", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", "0", "FNO", "1500", "FName", "Again", "FNONature", "CurrentAssets"));
            Assert.Contains("cannot be created", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", "0", "FNO", "2999", "FName", "Second payables", "FNONature", "AccountsPayable"));
            Assert.Contains("/Base/AccountEdit.aspx", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", "0", "FNO", "1502", "FName", "Prepaid", "FNONature", "CurrentAssets"));
            long unused = Id("select FIDAcct from TAccount where FIDAB = @p0 and FNO = '1502'", IDAB);
            Assert.Contains("cannot be created", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", unused.ToString(), "FNO", "1502", "FName", "Prepaid", "FNONature", "AccountsPayable"));

            Site.Scalar("insert into TBillEntryAccount (FIDAB, FIDAcct, FIDBill) values (@p0, @p1, 0)", IDAB, account);
            Assert.Contains("cannot be changed", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", account.ToString(), "FNO", "1500", "FName", "Deposits", "FNONature", "Expenses"));
            Assert.Contains("/Base/AccountEdit.aspx", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", account.ToString(), "FNO", "1501", "FName", "Deposits paid", "FNONature", "CurrentAssets"));
            Assert.Equal("Deposits paid", Site.Scalar("select FName from TAccount where FIDAcct = @p0", account));
        }

        [Fact]
        public void AGroupInUseIsNotDeleted()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            site.Post("/Ajax/Base/SaveGroup.ashx", "ID", "0", "NO", "B1", "Name", "Used");
            site.Post("/Ajax/Base/SaveGroup.ashx", "ID", "0", "NO", "B2", "Name", "Empty");
            long used = Id("select FIDAccountLevel from TAccountLevel where FIDAB = @p0 and FNO = 'B1'", IDAB);
            long empty = Id("select FIDAccountLevel from TAccountLevel where FIDAB = @p0 and FNO = 'B2'", IDAB);
            site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", "0", "FIDAccountLevel", used.ToString(), "FNO", "1600", "FName", "Grouped", "FNONature", "CurrentAssets");

            Assert.Contains("in use", site.Post("/Ajax/Base/DeleteGroup.ashx", "ID", used.ToString()));
            Assert.Contains("/Base/AccountEdit.aspx", site.Post("/Ajax/Base/DeleteGroup.ashx", "ID", empty.ToString()));
            Assert.Equal(1, Id("select count(*) from TAccountLevel where FIDAB = @p0", IDAB));
        }

        [Fact]
        public void BusinessEntitiesAreSavedListedAndLookedUp()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long purchasesReturn = Id("select FIDAcct from TAccount where FIDAB = @p0 and FNONature = 'PurchasesReturn'", IDAB);
            Assert.Contains("EditSalesCust.aspx?type=1", site.Post("/Ajax/Base/SaveBE.ashx", "type", "1", "IDBE", "0", "NO", "S002", "Name", "Second supplier", "CreditLimit", "500", "IDReturnAccount", purchasesReturn.ToString()));
            Assert.Contains("repeated", site.Post("/Ajax/Base/SaveBE.ashx", "type", "1", "IDBE", "0", "NO", "S002", "Name", "Again"));
            long IDBE = Id("select FIDBE from TBusinessEntity where FIDAB = @p0 and FNO = 'S002'", IDAB);

            Assert.Contains("\"S002\",\"Second supplier\"", site.GetText("/Ajax/Base/BE.asmx?type=1&no=S00"));
            Assert.Contains("\"ID\":" + purchasesReturn, site.GetText("/Ajax/Base/GetBEReturnAcctID.ashx?IDBE=" + IDBE));
            Assert.Contains("S002 Second supplier", site.GetText("/Ajax/DDLData/Supplier.ashx?term=second&Add=All"));
            Assert.DoesNotContain("S002", site.GetText("/Ajax/DDLData/Customer.ashx?term=&Add=All"));
            Assert.Contains("V001", site.GetText("/Ajax/DDLData/Vendor.ashx?term=&Add=All"));
            Assert.Contains("Suppliers", site.GetText("/Base/EditSalesCust.aspx?type=1"));
        }
        [Fact]
        public void SalesmenAreValidatedSavedAndKeptWhileUsed()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            string invalid = site.Post("/Ajax/Base/SaveEmployee.ashx", "ID", "0", "NO", "", "Name", "");
            Assert.Contains("Please input the No.", invalid);
            Assert.Contains("Please input the name.", invalid);
            Assert.Contains("/Base/EmployeeList.aspx", site.Post("/Ajax/Base/SaveEmployee.ashx", "ID", "0", "NO", "E01", "Name", "Sam"));
            Assert.Contains("/Base/EmployeeList.aspx", site.Post("/Ajax/Base/SaveEmployee.ashx", "ID", "0", "NO", "E02", "Name", "Kim"));
            long sam = Id("select FIDEmp from TEmployee where FIDAB = @p0 and FNO = 'E01'", IDAB);
            long kim = Id("select FIDEmp from TEmployee where FIDAB = @p0 and FNO = 'E02'", IDAB);
            site.Post("/Ajax/Base/SaveEmployee.ashx", "ID", kim.ToString(), "NO", "E02", "Name", "Kim Lee");
            Assert.Contains("\"E02\",\"Kim Lee\"", site.GetText("/Ajax/Base/Employees.ashx"));
            Assert.Contains("Salesmen and purchasers", site.GetText("/Base/EmployeeList.aspx"));

            Site.Scalar("insert into TBill (FIDAB, FIDEmp, FBillType) values (@p0, @p1, 'inv')", IDAB, sam);
            Assert.Contains("in use", site.Post("/Ajax/Base/DeleteEmployee.ashx", "ID", sam.ToString(), "type", "s"));
            Documents.Company(out long otherIDAB).Post("/Ajax/Base/DeleteEmployee.ashx", "ID", kim.ToString(), "type", "p");
            Assert.Equal(1, Id("select count(*) from TEmployee where FIDEmp = @p0", kim));
            Assert.Contains("/Base/EmployeeList.aspx", site.Post("/Ajax/Base/DeleteEmployee.ashx", "ID", kim.ToString(), "type", "p"));
            Assert.Equal(0, Id("select count(*) from TEmployee where FIDEmp = @p0", kim));
        }

        [Fact]
        public void ProjectsAreSavedListedAndLookedUp()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            Assert.Contains("/Base/ProjectEdit.aspx", site.Post("/Ajax/Base/SaveProject.ashx", "ID", "0", "NO", "P01", "Name", "Roof", "BudgetRevenue", "1000", "BudgetCost", "400", "Start", "01/02/2025", "Desc", "New roof"));
            long project = Id("select FIDProj from TProject where FIDAB = @p0", IDAB);
            site.Post("/Ajax/Base/SaveProject.ashx", "ID", project.ToString(), "NO", "P01", "Name", "Roof and walls", "BudgetRevenue", "1500", "Desc", "");
            Assert.Contains("\"P01\",\"Roof and walls\",1500.00,0.00", site.GetText("/Ajax/Base/Project.asmx?searchType=rangeNo&NoFrom=P&NoTo=P9"));
            Assert.Contains("P01 Roof and walls", site.GetText("/Ajax/DDLData/Project.ashx?term=walls&add=All"));
            Assert.Contains("Projects", site.GetText("/Base/ProjectEdit.aspx"));
        }

        [Fact]
        public void ItemsTakeTheKeptDefaultsAndTheirDefaultLocation()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long category = Id("select FIDCategory from TCategory where FIDAB = @p0", IDAB);
            long location = Id("select max(FIDLocation) from TLocation where FIDAB = @p0", IDAB);
            site.Post("/Ajax/Base/SetInventorySession.ashx", "invID", "", "cate", "", "loca", "", "cateD", category.ToString(), "locaD", location.ToString());
            Assert.Contains("\"" + location + "\");", site.GetText("/Base/InvEdit.aspx"));

            Assert.Contains("/Base/InvList.aspx", site.Post("/Ajax/Base/SaveInventory.ashx", "IDInv", "0", "NO", "I003", "Name", "Hammer", "Spec", "steel", "Unit", "pc", "IDCategory", category.ToString(), "IDLocation", location.ToString()));
            long item = Id("select FIDInv from TInventory where FIDAB = @p0 and FNO = 'I003'", IDAB);
            Assert.Contains("\"I003\",\"Hammer\",\"steel\",\"pc\"," + category + "," + location, site.GetText("/Ajax/Base/Inventories.ashx?no=Ham"));
            Assert.Contains("I003 Hammer", site.GetText("/Ajax/DDLData/Inventory.ashx?term=ham&add=All"));
            Assert.Contains(category + ":", site.GetText("/Base/InvList.aspx"));

            long other = Id("select min(FIDLocation) from TLocation where FIDAB = @p0", IDAB);
            site.Post("/Ajax/Base/SetDefaultLocation.ashx", "InvID", item.ToString(), "IDLoca", other.ToString());
            Assert.Equal(other, Id("select FIDLocation from TInventory where FIDInv = @p0", item));
            Assert.Contains("value=\"Hammer\"", site.GetText("/Base/InvEdit.aspx?ID=" + item));
        }

        [Fact]
        public void CategoriesLocationsAndSizesInUseAreKept()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            Assert.Contains("/Base/InvEdit.aspx", site.Post("/Ajax/Base/SaveCategory.ashx", "ID", "0", "Name", "Tools"));
            Assert.Contains("Tools", site.GetText("/Ajax/DDLData/Categories.ashx?term=too"));
            Assert.Contains("/Base/InvEdit.aspx", site.Post("/Ajax/Base/SaveLocation.ashx", "txtID", "0", "txtName", "Van", "cbxIsCon", "1"));
            Assert.Contains("\"Van-ConsignOut\",\"Yes\"", site.GetText("/Ajax/Base/Locations.ashx"));
            Assert.Contains("Van-ConsignOut", site.GetText("/Ajax/DDLData/Locations.ashx?term=&isconsign=1"));
            Assert.Contains("/Base/SizeEdit.aspx", site.Post("/Ajax/Base/SaveSize.ashx", "ID", "0", "NO", "XL", "Name", "Extra large"));
            Assert.Contains("\"XL\",\"Extra large\"", site.GetText("/Ajax/Base/Sizes.ashx"));
            foreach (string page in new[] { "/Base/LocationEdit.aspx", "/Base/SizeEdit.aspx" })
            {
                Assert.Equal(System.Net.HttpStatusCode.OK, site.Get(page).StatusCode);
            }

            long tools = Id("select FIDCategory from TCategory where FIDAB = @p0 and FName = 'Tools'", IDAB);
            long van = Id("select FIDLocation from TLocation where FIDAB = @p0 and FName = 'Van-ConsignOut'", IDAB);
            long xl = Id("select FIDSize from TSize where FIDAB = @p0 and FNO = 'XL'", IDAB);
            long used = Id("select FIDInv from TInventory where FIDAB = @p0 and FNO = 'I001'", IDAB);
            Site.Scalar("update TInventory set FIDCategory = @p1, FIDLocation = @p2, FIDSize = @p3 where FIDInv = @p0", used, tools, van, xl);
            Assert.Contains("in use", site.Post("/Ajax/Base/DeleteCategory.ashx", "ID", tools.ToString()));
            Assert.Contains("in use", site.Post("/Ajax/Base/DeleteLocation.ashx", "ID", van.ToString()));
            Assert.Contains("in use", site.Post("/Ajax/Base/DeleteSize.ashx", "ID", xl.ToString()));

            Site.Scalar("delete from TInventory where FIDInv = @p0", used);
            Assert.Contains("/Base/InvEdit.aspx", site.Post("/Ajax/Base/DeleteCategory.ashx", "ID", tools.ToString()));
            Assert.Contains("/Base/InvEdit.aspx", site.Post("/Ajax/Base/DeleteLocation.ashx", "ID", van.ToString()));
            Assert.Contains("/Base/InvEdit.aspx", site.Post("/Ajax/Base/DeleteSize.ashx", "ID", xl.ToString()));
            Assert.Equal(0, Id("select count(*) from TSize where FIDSize = @p0", xl));
        }
        [Fact]
        public void PersonalItemsAreAccountsWithTheItemMessages()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB, "p");
            Assert.Contains("/Base/PersonalItemList.aspx", site.GetText("/Soft/PersonalIndex.aspx"));
            Assert.Contains("Personal items", site.GetText("/Base/PersonalItemList.aspx"));
            Assert.Contains("Create Personal Item", site.GetText("/Base/PersonalItemEdit.aspx"));
            long account = Id("select min(FIDAcct) from TAccount where FIDAB = @p0", IDAB);
            string no = (string)Site.Scalar("select FNO from TAccount where FIDAcct = @p0", account);
            Assert.Contains("Edit Personal Item", site.GetText("/Base/PersonalItemEdit.aspx?ID=" + account));
            Assert.Contains("This item code already exists.", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", "0", "FNO", no, "FName", "Again", "FNONature", "Expenses"));
        }

        [Fact]
        public void OpeningBalancesAndTheBalanceAtADate()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            long supplier = Id("select FIDBE from TBusinessEntity where FIDAB = @p0 and FType = 1", IDAB);
            long item = Id("select min(FIDInv) from TInventory where FIDAB = @p0", IDAB);
            long account = Id("select FIDAcct from TAccount where FIDAB = @p0 and FNO = '1000'", IDAB);
            long ar = Id("select FIDAcct from TAccount where FIDAB = @p0 and FNONature = 'AccountsReceivable'", IDAB);
            Site.Scalar("insert into TBill (FIDAB, FIDBE, FBillType, FIsBalance, FNoBill, FAmount, FCur, FDate) values (@p0, @p1, 'pur', 1, 'OB1', 250, 'USD', '2025-01-01')", IDAB, supplier);
            Site.Scalar("insert into TBillEntryInv (FIDAB, FIDInv, FIsBalance, FNoBill, FQty, FAmount, FDate) values (@p0, @p1, 1, 'OB2', 5, 50, '2025-01-01')", IDAB, item);
            Site.Scalar("insert into TBillEntryAccount (FIDAB, FIDAcct, FBillType, FIsBalance, FAmount, FCurAmount, FDC, FDate) values (@p0, @p1, 'vou', 1, 300, 300, 1, '2025-01-01'), (@p0, @p1, 'vou', 0, 20, 20, -1, '2025-02-01'), (@p0, @p2, 'vou', 1, 70, 70, 1, '2025-01-01')", IDAB, account, ar);

            Assert.Contains("<td>S001</td><td>Supplier A</td><td>OB1</td><td>01/01/2025</td><td>USD</td><td>250.00</td>", site.GetText("/Base/BalanceBE.aspx?type=1"));
            Assert.DoesNotContain("OB1", site.GetText("/Base/BalanceBE.aspx?type=-1"));
            Assert.Contains("<td>OB2</td><td>01/01/2025</td><td>5.0000</td><td>50.00</td>", site.GetText("/Base/BalanceInv.aspx"));
            string balances = site.GetText("/Ajax/Base/AccountBalance.ashx");
            Assert.Contains("\"1000 Investment\",300.00," + account, balances);
            Assert.DoesNotContain("," + ar + "]", balances);

            Assert.Equal("280.00", site.GetText("/Ajax/Base/GetAccountBalance.ashx?IDAcct=" + account + "&date=15/02/2025"));
            Assert.Equal("300.00", site.GetText("/Ajax/Base/GetAccountBalance.ashx?IDAcct=" + account + "&date=15/01/2025"));
            Assert.Equal("0.00", site.GetText("/Ajax/Base/GetAccountBalance.ashx?IDAcct=" + account + "&date=01/01/2025"));
        }

        [Fact]
        public void FixedAssetsNeedTheFunctionsZoneAndKeepTheirCodes()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            Assert.StartsWith("/Main/SubscribeReport.aspx", Site.Location(site.Get("/Base/AddFixedAssetsNature.aspx")));
            Assert.StartsWith("/Main/SubscribeReport.aspx", Site.Location(site.Get("/Base/AddFixedAssets.aspx")));
            Assert.StartsWith("/Main/SubscribeReport.aspx", Site.Location(site.Get("/Base/EditFixedAssets.aspx?sql=0&code=CAR1")));
            site.StartTrial();

            Assert.Contains("<td>VEH</td><td>Vehicles</td><td>20.0000</td>", site.GetText("/Base/AddFixedAssetsNature.aspx?sql=1&code=VEH&name=Vehicles&rate=20&method=true"));
            Assert.Contains("already exists", site.GetText("/Base/AddFixedAssetsNature.aspx?sql=1&code=VEH&name=Again&rate=10&method=false"));
            Assert.Contains("Saved successfully", site.Post("/Base/AddFixedAssets.aspx", "sql", "1", "code", "CAR1", "nature", "VEH", "date", "15/03/2024", "cost", "12000", "desc", "Van", "rate", "0"));
            Assert.Contains("already exists", site.Post("/Base/AddFixedAssets.aspx", "sql", "1", "code", "CAR1", "nature", "VEH", "date", "15/03/2024", "cost", "1", "desc", "", "rate", "0"));
            Assert.Contains("in use and cannot be deleted", site.GetText("/Base/AddFixedAssetsNature.aspx?sql=0&code=VEH"));

            Assert.Equal("/Base/SearchFixedAssets.aspx?range=ALL&range2=ALL", Site.Location(site.Get("/Base/EditFixedAssets.aspx?sql=2&code=CAR1&nature=VEH&date=16/03/2024&cost=11000&desc=Old+van&rate=25")));
            Assert.Contains("<td>CAR1</td><td>VEH</td><td>16/03/2024</td>", site.GetText("/Base/SearchFixedAssets.aspx?range=ALL&range2=ALL"));
            Assert.Contains("value=\"Old van\"", site.GetText("/Base/EditFixedAssets.aspx?code=CAR1&desc=Old+van"));
            Assert.Equal(11000m, (decimal)Site.Scalar("select FAcquireCost from TFixedAssets where FIDAB = @p0", IDAB));
            Site.Location(site.Get("/Base/EditFixedAssets.aspx?sql=0&code=CAR1"));
            Assert.Equal("/Base/AddFixedAssetsNature.aspx", Site.Location(site.Get("/Base/AddFixedAssetsNature.aspx?sql=0&code=VEH")));
            Assert.Equal(0, Id("select count(*) from TFixedAssetsNature where FIDAB = @p0", IDAB));
        }

        [Fact]
        public void SettingsSaveTheYearStartTheCompanyAndItsLogo()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies });
            Func<string, string, string> upload = (url, type) =>
            {
                ByteArrayContent file = new ByteArrayContent(new byte[] { 71, 73, 70, 56, 57, 97, 1, 0, 1, 0, 0, 0, 0, 59 });
                file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(type);
                MultipartFormDataContent form = new MultipartFormDataContent { { file, "txtLogo", "logo.gif" } };
                return client.PostAsync(Site.Root + url, form).Result.Content.ReadAsStringAsync().Result;
            };
            Assert.Contains("not supported", upload("/Ajax/Base/UploadFiles.ashx", "text/plain"));
            string logo = Regex.Match(upload("/Ajax/Base/UploadFiles.ashx", "image/gif"), "\"url\":\"([^\"]+)\"").Groups[1].Value;
            Assert.EndsWith(".gif", logo);
            Assert.Equal(HttpStatusCode.OK, site.Get("/Upload/" + IDAB + "/" + logo).StatusCode);

            Assert.Contains("Saved successfully", site.Post("/Ajax/Base/SaveSystem.ashx", "StartDay", "1", "StartMonth", "4", "StartYear", "2025", "Name", "Acme Ltd", "Address", "1 Road", "Logo", logo));
            string settings = site.GetText("/Base/SetSystem.aspx");
            Assert.Contains("name=\"StartMonth\" size=\"2\" value=\"4\"", settings);
            Assert.Contains("src=\"/Upload/" + IDAB + "/" + logo + "\"", settings);
            Assert.Equal("Acme Ltd", Site.Scalar("select FName from TAccountBook where FIDAB = @p0", IDAB));
            Assert.Contains("Acme Ltd", site.GetText("/Main/Index.aspx"));
            Documents.Line(site, "inv", 1, Documents.Account(IDAB, "6000"), 10);
            long invoice = Documents.Save(site, "inv", "INV001", "2020-03-05", "IDAcctSettle", Documents.Account(IDAB, "2500").ToString());
            Assert.Contains("src=\"/Upload/" + IDAB + "/" + logo + "\"", site.GetText("/Bill/InvoicePrint.aspx?ID=" + invoice));

            site.Post("/Ajax/Base/DeleteFiles.ashx", "name", logo);
            Assert.Equal(HttpStatusCode.NotFound, site.Get("/Upload/" + IDAB + "/" + logo).StatusCode);
            string shared = Regex.Match(upload("/Ajax/Base/UploadWAFiles.ashx", "image/png"), "\"url\":\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal(HttpStatusCode.OK, site.Get("/Upload/WA/" + shared).StatusCode);

            long personal;
            Site person = Documents.Company(out personal, "p");
            Assert.Contains("/Base/SetSystem_Personal.aspx", person.GetText("/Soft/PersonalIndex.aspx"));
            person.Post("/Ajax/Base/SaveSystem.ashx", "StartDay", "6", "StartMonth", "7", "StartYear", "2024", "Name", "My books");
            Assert.Contains("name=\"StartDay\" size=\"2\" value=\"6\"", person.GetText("/Base/SetSystem_Personal.aspx"));
        }

        [Fact]
        public void LookupsTakeTheGroupRangeAndPastDescriptions()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            site.Post("/Ajax/Base/SaveGroup.ashx", "ID", "0", "NO", "G1", "Name", "One");
            long group = Id("select FIDAccountLevel from TAccountLevel where FIDAB = @p0", IDAB);
            site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", "0", "FIDAccountLevel", group.ToString(), "FNO", "1700", "FName", "In group", "FNONature", "CurrentAssets");
            string lookup = site.GetText("/Ajax/DDLData/AccountGeneral.ashx?term=&add=All&From=G1&To=G1");
            Assert.Contains("1700 In group", lookup);
            Assert.DoesNotContain("1000 Investment", lookup);
            Assert.Contains("1000 Investment", site.GetText("/Ajax/DDLData/AccountGeneral.ashx?term=invest"));

            Site.Scalar("insert into TBill (FIDAB, FBillType, FDesc, FDate) values (@p0, 'pur', 'Paper', '2025-01-01'), (@p0, 'pur', 'Paper', '2025-01-02'), (@p0, 'inv', 'Sold', '2025-01-02')", IDAB);
            Assert.Equal("[{\"id\":0,\"label\":\"Paper\",\"value\":null,\"tag\":null,\"NO\":null}]", site.GetText("/Ajax/Base/GetDesc.ashx?type=pur"));
        }

        [Fact]
        public void UsersGetRightsAndTheUnpaidCapRemovesThem()
        {
            long IDAB;
            Site site = Documents.Company(out IDAB);
            site.StartTrial();
            string no = "U" + Guid.NewGuid().ToString("N").Substring(0, 8), email = Site.NewEmail();
            Assert.Contains("/Base/UserList.aspx", site.Post("/Ajax/Base/SaveUser.ashx", "NO", no, "FristName", "Ann", "LastName", "Lee", "Email", email, "Password", "secret"));
            Assert.Contains("repeated", site.Post("/Ajax/Base/SaveUser.ashx", "NO", no, "Email", Site.NewEmail()));
            Assert.Contains("already registered", site.Post("/Ajax/Base/SaveUser.ashx", "NO", no + "x", "Email", email));
            long user = Id("select FIDUser from TUser where FNO = @p0", no);

            Assert.Contains("Access rights of " + no + " Ann Lee", site.GetText("/Base/AccessRights.aspx?id=" + user));
            site.Post("/Ajax/Base/SaveAccessRight.ashx", "idUser", user.ToString(), "ObjectNO", "Account", "Operate", "All", "IsAccessRight", "0");
            Assert.Contains("<td>Account</td><td>All</td><td>No</td>", site.GetText("/Base/AccessRights.aspx?id=" + user));
            site.Post("/Ajax/Base/SaveAccessRight.ashx", "idUser", user.ToString(), "ObjectNO", "Bal", "Operate", "View", "IsAccessRight", "0");
            Site ann = new Site();
            ann.Post("/Ajax/Main/Login.ashx", "txtEmail", email, "txtPassword", "secret");
            Assert.Equal("/Main/NoAccessRight.aspx", Site.Location(ann.Get("/Base/AccountList.aspx")));
            Assert.Equal("/Main/NoAccessRight.aspx", Site.Location(ann.Get("/Report/BL_P.aspx")));
            Assert.Equal("/Main/NoAccessRight.aspx", Site.Location(ann.Get("/Report/BLExport_P.aspx")));
            Assert.Equal(HttpStatusCode.OK, ann.Get("/Base/InvList.aspx").StatusCode);

            Assert.Contains("\"Value\":\"0\"", site.GetText("/Ajax/SubscribeHandle/GetUserAccount.asmx"));
            string users = site.GetText("/Ajax/Base/Users.ashx");
            Assert.DoesNotContain(no, users);
            Assert.Contains("Users", site.GetText("/Base/UserList.aspx"));
            Assert.Equal(0, Id("select count(*) from TUser where FIDUser = @p0", user));

            site.Post("/Ajax/Base/SaveUser.ashx", "NO", no + "d", "Email", Site.NewEmail(), "Password", "x");
            long other = Id("select FIDUser from TUser where FNO = @p0", no + "d");
            Assert.Contains("\"url\"", site.Post("/Ajax/Base/DeleteUser.asmx", "idUser", other.ToString()));
            Assert.Equal(0, Id("select count(*) from TUserAccount where FIDUser = @p0", other));
        }
    }
}
