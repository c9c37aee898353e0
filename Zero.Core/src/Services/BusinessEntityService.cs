using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class BusinessEntityService : IBusinessEntityService
    {
        private readonly IBusinessEntityRepository repository;

        public BusinessEntityService(IBusinessEntityRepository repository)
        {
            this.repository = repository;
        }

        public IList<BusinessEntity> GetBusinessEntities(long IDAB, short busyType)
        {
            return repository.GetBusinessEntities(IDAB, busyType).ToList();
        }

        public BusinessEntity GetBusinessEntity(long IDAB, short busyType, string name)
        {
            return repository.GetBusinessEntity(IDAB, busyType, name);
        }

        public BusinessEntity GetBusinessEntity(long IDAB, long id)
        {
            return repository.GetBusinessEntity(IDAB, id);
        }

        public IList<BusinessEntity> GetBusinessEntities(QueryKeyBusinessEntity queryKey, out QueryKeyBusinessEntity newQueryKey)
        {
            return repository.GetBusinessEntities(queryKey, out newQueryKey).ToList();
        }
    }
}
