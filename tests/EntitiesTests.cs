using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
using Xunit;
using Zero.DatabaseProvider;

namespace QuadaVan.Tests
{
    // EF's Entities and raw SqlClient through the SQL Server stand-in, in the shapes the repositories use.
    public class EntitiesTests
    {
        private static long NewCompany(Entities entities)
        {
            TAccountBook book = new TAccountBook { FName = "Entities test", FEmail = Site.NewEmail(), FCountry = "United States", FJoinDate = DateTime.Now };
            entities.AddToTAccountBook(book);
            entities.SaveChanges();
            Assert.True(book.FIDAB > 0);
            foreach (string no in new[] { "300", "100", "200" })
            {
                entities.AddToTAccount(new TAccount { FIDAB = book.FIDAB, FNO = no, FName = "Account " + no, FNONature = no == "100" ? "Cash" : "Bank", FDC = 1 });
            }
            entities.AddToTBillEntryAccount(new TBillEntryAccount { FIDAB = book.FIDAB, FNoBill = "INV1", FAmount = 5, FDate = new DateTime(2024, 1, 10) });
            entities.SaveChanges();
            return book.FIDAB;
        }

        [Fact]
        public void QueriesOfTheRepositoriesShapes()
        {
            Entities entities = new Entities();
            long IDAB = NewCompany(entities);
            var accounts = entities.TAccount.Where(c => c.FIDAB == IDAB);

            Assert.Equal(new[] { "200", "300" }, accounts.OrderBy(c => c.FNO).Skip(1).Take(2).Select(c => c.FNO).ToArray());
            Assert.Equal(2, accounts.Count(c => c.FNONature == "BANK"));
            Assert.True(accounts.Any(c => c.FName.Contains("unt 1")));
            Assert.Equal("Account 100", (from a in accounts join b in entities.TAccountBook on a.FIDAB equals b.FIDAB where a.FNONature == "Cash" select a.FName).First());
            var groups = (from b in entities.TAccountBook
                          where b.FIDAB == IDAB
                          join a in entities.TAccount on b.FIDAB equals a.FIDAB into g
                          select new { b.FName, Last = g.OrderByDescending(x => x.FNO).FirstOrDefault(), Count = g.Count() }).ToList();
            Assert.Equal("300", groups.Single().Last.FNO);
            Assert.Equal(3, groups.Single().Count);
            DateTime from = new DateTime(2024, 1, 1);
            Assert.Equal(5m, entities.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FDate >= from && c.FDate < DateTime.Now).Sum(c => c.FAmount));
        }

        [Fact]
        public void SaveChangesInsertsUpdatesAndDeletes()
        {
            Entities entities = new Entities();
            long IDAB = NewCompany(entities);
            TAccount account = new TAccount { FIDAB = IDAB, FNO = "400", FName = "New" };
            entities.AddToTAccount(account);
            entities.SaveChanges();
            Assert.True(account.FIDAcct > 0);

            account.FName = "Renamed";
            entities.SaveChanges();
            Assert.Equal("Renamed", new Entities().TAccount.Single(c => c.FIDAcct == account.FIDAcct).FName);

            entities.DeleteObject(account);
            entities.SaveChanges();
            Assert.False(new Entities().TAccount.Any(c => c.FIDAcct == account.FIDAcct));
        }

        [Fact]
        public void TransactionScopeAsTheRepositoriesWriteItCommits()
        {
            Entities entities = new Entities();
            long IDAB = NewCompany(entities);
            using (TransactionScope scope = new TransactionScope())
            {
                foreach (TAccount account in entities.TAccount.Where(c => c.FIDAB == IDAB && c.FNO != "100"))
                {
                    entities.DeleteObject(account);
                    entities.SaveChanges();
                }
                scope.Complete();
            }
            Assert.Equal(1, new Entities().TAccount.Count(c => c.FIDAB == IDAB));
        }

        [Fact]
        public void RawSqlClientQueryAsReportRepositoryWritesIt()
        {
            long IDAB = NewCompany(new Entities());
            DataTable table = new DataTable();
            using (SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationServices"].ConnectionString))
            {
                SqlDataAdapter adapter = new SqlDataAdapter("select FNO, FName from TAccount where FIDAB = @idab and FNONature = @nature order by FNO", connection);
                adapter.SelectCommand.Parameters.AddWithValue("@idab", IDAB);
                adapter.SelectCommand.Parameters.AddWithValue("@nature", "bank");
                adapter.Fill(table);
            }
            Assert.Equal(new[] { "200", "300" }, table.Rows.Cast<DataRow>().Select(r => (string)r["fno"]).ToArray());
        }
    }
}
