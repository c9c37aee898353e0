using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class AccountLevelService : IAccountLevelService
    {
        private readonly IAccountLevelRepository repository;

        public AccountLevelService(IAccountLevelRepository repository)
        {
            this.repository = repository;
        }

        public AccountLevel Get(long IDAB, long IDAccountLevel)
        {
            return repository.Get(IDAB, IDAccountLevel);
        }

        public IList<AccountLevel> GetList(long IDAB)
        {
            return repository.GetList(IDAB);
        }

        public void Save(AccountLevel accountLevel)
        {
            repository.Save(accountLevel);
        }
    }
}
