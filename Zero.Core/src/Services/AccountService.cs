using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class AccountService : IAccountService
    {
        private readonly IAccountRepository repository;

        public AccountService(IAccountRepository repository)
        {
            this.repository = repository;
        }

        public Account GetAccount(long IDAB, long id)
        {
            return repository.GetAccount(IDAB, id);
        }

        public Account GetAccount(long IDAB, string name)
        {
            return repository.GetAccount(IDAB, name);
        }

        public Account GetAccountByNature(long IDAB, string nature)
        {
            return repository.GetAccountByNature(IDAB, nature);
        }

        public bool IsUsed(long IDAB, long id)
        {
            return repository.IsUsed(IDAB, id);
        }

        public IList<Account> GetAccounts(long IDAB)
        {
            return repository.GetAccounts(IDAB).ToList();
        }

        //下拉框数据 "id:编号 名称;id:编号 名称"
        public string GetAccountsString(long IDAB)
        {
            return string.Join(";", GetAccounts(IDAB).Select(c => c.IDAcct + ":" + c.NO + " " + c.Name));
        }

        public void Save(Account account)
        {
            repository.Save(account);
        }
    }
}
