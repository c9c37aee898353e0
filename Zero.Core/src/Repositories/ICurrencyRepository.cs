/*
 * Declares currency access: fetch by id alone, list or get the system currency per IDAB, and save.
 */
using System.Collections.Generic;
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface ICurrencyRepository
    {
        Currency GetCurrency(long id);

        IEnumerable<Currency> GetCurrencies(long IDAB);

        void Save(Currency Currency);

        Currency GetSystemCurrency(long IDAB);
    }
}
