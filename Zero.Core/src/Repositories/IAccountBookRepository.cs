using System.Linq;
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface IAccountBookRepository
    {
        AccountBook GetAccountBookByIDAB(long IDAB);

        void Save(AccountBook accountBook);

        IQueryable<AccountBook> GetCompanies();

        IQueryable<Province> GetCities(string country);
    }
}
