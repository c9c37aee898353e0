/*
 * Declares business entity lookups: the list and by-name forms filter by a short busyType, and the
 * query form takes a QueryKeyBusinessEntity and returns an updated key through an out parameter.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Validation;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface IBusinessEntityService
    {
        IList<BusinessEntity> GetBusinessEntities(long IDAB, short busyType);

        BusinessEntity GetBusinessEntity(long IDAB, short busyType, string name);

        BusinessEntity GetBusinessEntity(long IDAB, long id);

        IList<BusinessEntity> GetBusinessEntities(QueryKeyBusinessEntity queryKey,  out QueryKeyBusinessEntity newQueryKey);
    }
}
