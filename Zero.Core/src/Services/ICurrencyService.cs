/*
 * Exposes per-IDAB currency listing as an IList and the system currency lookup.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Validation;

namespace Zero.Core.Services
{
    public interface ICurrencyService
    {
        IList<Currency> GetCurrencies(long IDAB);

        Currency GetSystemCurrency(long IDAB);
    }
}
