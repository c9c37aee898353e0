/*
 * Maps currency rows between the Entities context and Currency models: three readers query the
 * TCurrency set by owner IDAB or by currency id, and Save updates or inserts a row keyed on
 * IDCurr. All methods share one Entities instance created with the repository, so rows read or
 * saved through it stay tracked by that context for its lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;
using System.Data.Entity.Core.Objects;
using Zero.Core.Infrastructure;

namespace Zero.DatabaseProvider
{
    public class CurrencyRepository : ICurrencyRepository
    {
        public IEnumerable<Currency> GetCurrencies(long IDAB)
        {
            // Loads the whole TCurrency set into memory before filtering on FIDAB. Only this
            // reader rounds Rate to four places, so 1.234567 becomes 1.2346. The returned sequence
            // is lazy over that in-memory list.
            var records = entities.TCurrency.ToList().Where(c => c.FIDAB == IDAB).Select(cur => new Currency()
            {
                IDAB = cur.FIDAB,
                IDCurr = cur.FIDCurr,
                Cur = cur.FCur,
                Name = cur.FName,
                Rate = Math.Round(cur.FRate, 4),
                Type = cur.FType,
            });
            return records;
        }

        public Currency GetSystemCurrency(long IDAB)
        {
            var records = entities.TCurrency.Where(a => a.FIDAB == IDAB && a.FType == 1).Select(a => new Currency()
            {
                IDAB = a.FIDAB,
                IDCurr = a.FIDCurr,
                Cur = a.FCur,
                Name = a.FName,
                Rate = a.FRate,
                Type = a.FType
            });
            // Yields null when the owner has no row of type 1.
            return records.FirstOrDefault();
        }
        public Currency GetCurrency(long id)
        {
            return entities.TCurrency.Where(a => a.FIDCurr == id).Select(a => new Currency()
            {
                IDAB = a.FIDAB,
                IDCurr = a.FIDCurr,
                Cur = a.FCur,
                Name = a.FName,
                Rate = a.FRate,
                Type = a.FType
            }).FirstOrDefault();
        }

        public void Save(Currency Currency)
        {
            TCurrency entity = entities.TCurrency.FirstOrDefault(a => a.FIDCurr == Currency.IDCurr);
            if (entity == null)
            {
                entity = new TCurrency();
                entities.AddToTCurrency(entity);
            }
            entity.FIDAB = Currency.IDAB;
            entity.FCur = Currency.Cur;
            entity.FName = Currency.Name;
            entity.FRate = Currency.Rate;
            entity.FType = Currency.Type;
            entities.SaveChanges();
        }

        private Entities entities = new Entities();
    }
}
