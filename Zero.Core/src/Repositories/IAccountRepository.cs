using System.Linq;
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface IAccountRepository
    {
        Account GetAccount(long IDAB, long id);

        IQueryable<Account> GetAccounts(long IDAB);

        void Save(Account account);

        Account GetAccount(long IDAB, string name);

        Account GetAccountByNature(long IDAB, string nature);

        bool IsUsed(long IDAB, long id);
    }
}
