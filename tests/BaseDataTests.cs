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
    }
}
