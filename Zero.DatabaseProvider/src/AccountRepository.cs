/*
 * Reads accounting-account rows from the Entities context and maps their F-prefixed columns onto
 * Account model objects, always filtered by an IDAB value. Lookups go by account id, by the FNO
 * column or by nature, and IsUsed checks whether bill entry rows still reference an account. The
 * queries share one Entities instance, which lives as long as the repository.
 */
using System;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;
using System.Data.Entity.Core.Objects;
using Zero.Core.Infrastructure;
namespace Zero.DatabaseProvider
{
    public class AccountRepository : IAccountRepository
    {
        /// <summary>
        /// One context per repository instance; the IQueryable from GetAccounts runs against it
        /// when enumerated, so it only works while this context is still usable.
        /// </summary>
        private Entities entities = new Entities();

        #region IAccountRepository 成员

        public Zero.Core.Model.Account GetAccount(long IDAB, long id)
        {
            var account = from c in entities.TAccount
                          where c.FIDAB == IDAB && c.FIDAcct == id
                          select new Account
                          {
                              IDAB = c.FIDAB,
                              IDAcct = c.FIDAcct,
                              NO = c.FNO,
                              Name = c.FName,
                              DC = c.FDC,
                              NONature = c.FNONature,
                              IsDefault=c.FIsDefault
                          };

            // Returns null when no row has both this IDAB and this account id.
            return account.FirstOrDefault();
        }

        /// <summary>
        /// The query is deferred, so callers can add filters or paging that run in the database;
        /// rows come back in FNO order.
        /// </summary>
        public IQueryable<Zero.Core.Model.Account> GetAccounts(long IDAB)
        {
            var account = from c in entities.TAccount
                          where c.FIDAB == IDAB
                          orderby c.FNO
                          select new Account
                          {
                              IDAB = c.FIDAB,
                              IDAcct = c.FIDAcct,
                              NO = c.FNO,
                              Name = c.FName,
                              DC = c.FDC,
                              NONature = c.FNONature,
                              IsDefault = c.FIsDefault
                          };

            return account;
        }

        public void Save(Zero.Core.Model.Account account)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The name parameter is matched against FNO, the account number column, not FName; with no
        /// ordering, the row picked among duplicate numbers is not fixed by the query.
        /// </summary>
        public Zero.Core.Model.Account GetAccount(long IDAB, string name)
        {
            var account = (from c in entities.TAccount
                           where c.FIDAB == IDAB && c.FNO == name
                           select new Account
                           {
                               IDAB = c.FIDAB,
                               IDAcct = c.FIDAcct,
                               NO = c.FNO,
                               Name = c.FName,
                               DC = c.FDC,
                               NONature = c.FNONature,
                               IsDefault = c.FIsDefault
                           }).FirstOrDefault();
            return account;
        }



        #endregion

        #region IAccountRepository 成员


        /// <summary>
        /// Among several accounts of one nature, the lowest FNO wins, except for the two natures
        /// handled below.
        /// </summary>
        public Account GetAccountByNature(long IDAB, string nature)
        {
            Account acct = null;
            var result = (from c in entities.TAccount
                          where c.FIDAB == IDAB && c.FNONature == nature
                          orderby c.FNO
                          select new Account
                          {
                              IDAB = c.FIDAB,
                              IDAcct = c.FIDAcct,
                              NO = c.FNO,
                              Name = c.FName,
                              DC = c.FDC,
                              NONature = c.FNONature,
                              IsDefault = c.FIsDefault
                          });
            if (result.Count() > 0)
            {
                // For accrued expenses and inventory only the row with IsDefault == 1 is accepted,
                // so if matches exist but none is default, the result is null.
                if (nature == AccountNature.AccruedExpenses || nature == AccountNature.Inventory)
                {
                    acct = result.Where(c => c.IsDefault == 1).FirstOrDefault();
                }
                else
                {

                    acct = result.FirstOrDefault();
                }
            }
            return acct;
        }

        #endregion

        #region IAccountRepository 成员


        public bool IsUsed(long IDAB, long id)
        {
            bool hasUsed = false;
            // Any bill entry row with this IDAB and account id counts as a use.
            var entry = entities.TBillEntryAccount.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDAcct == id);
            if (entry != null)
                hasUsed = true;
            return hasUsed;
        }

        #endregion
    }
}
