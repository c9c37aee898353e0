/*
 * Declares account lookups by id, name or nature within an IDAB scope, a check on whether an
 * account is used, the full list or one combined string, and saving.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Validation;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface IAccountService
    {
        Account GetAccount(long IDAB, long id);

        Account GetAccount(long IDAB, string name);

        Account GetAccountByNature(long IDAB, string nature);

        bool IsUsed(long IDAB, long id);

        IList<Account> GetAccounts(long IDAB);

        string GetAccountsString(long IDAB);

        void Save(Account account);
    }
}
