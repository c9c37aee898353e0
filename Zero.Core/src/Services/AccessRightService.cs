using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class AccessRightService : IAccessRightService
    {
        private readonly IAccessRightRepository repository;

        public AccessRightService(IAccessRightRepository repository)
        {
            this.repository = repository;
        }

        public AccessRight GetAccessRight(long IDAB, long IDUser, string objectNO, string operate)
        {
            return repository.GetAccessRight(IDAB, IDUser, objectNO, operate);
        }

        public IList<AccessRight> GetAccessRights(long IDAB, long IDUser)
        {
            return repository.GetAccessRights(IDAB, IDUser);
        }

        public void Save(AccessRight accessRight)
        {
            repository.Save(accessRight);
        }
    }
}
