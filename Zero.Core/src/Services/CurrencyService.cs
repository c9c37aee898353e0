using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class CurrencyService : ICurrencyService
    {
        private readonly ICurrencyRepository repository;

        public CurrencyService(ICurrencyRepository repository)
        {
            this.repository = repository;
        }

        public IList<Currency> GetCurrencies(long IDAB)
        {
            return repository.GetCurrencies(IDAB).ToList();
        }

        public Currency GetSystemCurrency(long IDAB)
        {
            return repository.GetSystemCurrency(IDAB);
        }
    }
}
