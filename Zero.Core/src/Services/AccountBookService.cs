using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class AccountBookService : IAccountBookService
    {
        private readonly IAccountBookRepository repository;

        public AccountBookService(IAccountBookRepository repository)
        {
            this.repository = repository;
        }

        public AccountBook GetAccountBookByIDAB(long id)
        {
            return repository.GetAccountBookByIDAB(id);
        }

        public void Save(AccountBook accountBook)
        {
            repository.Save(accountBook);
        }

        public IList<AccountBook> GetCompanies()
        {
            return repository.GetCompanies().ToList();
        }

        public IList<Province> GetCities(string country)
        {
            return repository.GetCities(country).ToList();
        }
    }
}
