/*
 * Declares business entity storage within an IDAB: fetch by id or by busynessType plus name, list
 * by type or by a query key that comes back through an out parameter, and save.
 */
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface IBusinessEntityRepository
    {
        BusinessEntity GetBusinessEntity(long IDAB,long id);
        BusinessEntity GetBusinessEntity(long IDAB, short busynessType, string name);
        IEnumerable<BusinessEntity> GetBusinessEntities(long IDAB, short busynessType);
        void Save(BusinessEntity businessEntity);
        IQueryable<BusinessEntity> GetBusinessEntities(QueryKeyBusinessEntity queryKey, out QueryKeyBusinessEntity newQueryKey);
    }
}
