using System;
using Xunit;

namespace QuadaVan.Tests
{
    // The jobs of base data, settings, users and access rights, driven over HTTP on the running site.
    public class BaseDataTests
    {
        // a new enterprise company, signed in
        private static Site Company(out long IDAB)
        {
            Site site = new Site();
            string email = Site.NewEmail();
            site.SignUpAndConfirm(email);
            IDAB = (long)Site.Scalar("select FIDAB from TAccountBook where FEmail = @p0", email);
            return site;
        }

        private static long Id(string sql, params object[] parameters)
        {
            return Convert.ToInt64(Site.Scalar(sql, parameters));
        }

        [Fact]
        public void J11_TheChartOfAccountsSearchesANumberRange()
        {
            long IDAB;
            Site site = Company(out IDAB);
            Assert.Contains("Chart of accounts", site.GetText("/Base/AccountList.aspx"));
            string rows = site.GetText("/Ajax/Base/Accounts.ashx?rows=50&page=1&searchType=rangeNo&NoFrom=1000&NoTo=1200");
            Assert.Contains("\"1000\",\"Investment\"", rows);
            Assert.Contains("\"1200\"", rows);
            Assert.DoesNotContain("\"2300\"", rows);
        }

        [Fact]
        public void J12_AccountsKeepTheirNumberNatureAndSingleControlAccounts()
        {
            long IDAB;
            Site site = Company(out IDAB);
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

            Site.Scalar("insert into TBillEntryAccount (FIDAB, FIDAcct, FIDBill) values (@p0, @p1, 0)", IDAB, account);
            Assert.Contains("cannot be changed", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", account.ToString(), "FNO", "1500", "FName", "Deposits", "FNONature", "Expenses"));
            Assert.Contains("/Base/AccountEdit.aspx", site.Post("/Ajax/Base/SaveAccount.ashx", "FIDAcct", account.ToString(), "FNO", "1501", "FName", "Deposits paid", "FNONature", "CurrentAssets"));
            Assert.Equal("Deposits paid", Site.Scalar("select FName from TAccount where FIDAcct = @p0", account));
        }

        [Fact]
        public void J13_AGroupInUseIsNotDeleted()
        {
            long IDAB;
            Site site = Company(out IDAB);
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
        public void J16_BusinessEntitiesAreSavedListedAndLookedUp()
        {
            long IDAB;
            Site site = Company(out IDAB);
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
        public void J17_SalesmenAreValidatedSavedAndKeptWhileUsed()
        {
            long IDAB;
            Site site = Company(out IDAB);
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
            Assert.Contains("/Base/EmployeeList.aspx", site.Post("/Ajax/Base/DeleteEmployee.ashx", "ID", kim.ToString(), "type", "p"));
            Assert.Equal(0, Id("select count(*) from TEmployee where FIDEmp = @p0", kim));
        }

        [Fact]
        public void J18_ProjectsAreSavedListedAndLookedUp()
        {
            long IDAB;
            Site site = Company(out IDAB);
            Assert.Contains("/Base/ProjectEdit.aspx", site.Post("/Ajax/Base/SaveProject.ashx", "ID", "0", "NO", "P01", "Name", "Roof", "BudgetRevenue", "1000", "BudgetCost", "400", "Start", "01/02/2025", "Desc", "New roof"));
            long project = Id("select FIDProj from TProject where FIDAB = @p0", IDAB);
            site.Post("/Ajax/Base/SaveProject.ashx", "ID", project.ToString(), "NO", "P01", "Name", "Roof and walls", "BudgetRevenue", "1500", "Desc", "");
            Assert.Contains("\"P01\",\"Roof and walls\",1500.00,0.00", site.GetText("/Ajax/Base/Project.asmx?searchType=rangeNo&NoFrom=P&NoTo=P9"));
            Assert.Contains("P01 Roof and walls", site.GetText("/Ajax/DDLData/Project.ashx?term=walls&add=All"));
            Assert.Contains("Projects", site.GetText("/Base/ProjectEdit.aspx"));
        }

        [Fact]
        public void J19_ItemsTakeTheKeptDefaultsAndTheirDefaultLocation()
        {
            long IDAB;
            Site site = Company(out IDAB);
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
        public void J20_J21_J22_CategoriesLocationsAndSizesInUseAreKept()
        {
            long IDAB;
            Site site = Company(out IDAB);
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
    }
}
