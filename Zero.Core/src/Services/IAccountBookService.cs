/*
 * Declares account book services: fetch by IDAB id, save, list companies as account books, and
 * list provinces for a country string.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Validation;

namespace Zero.Core.Services
{
    public interface IAccountBookService
    {
        AccountBook GetAccountBookByIDAB(long id);

        void Save(AccountBook accountBook);

        IList<AccountBook> GetCompanies();

        IList<Province> GetCities(string country);
    }
}
