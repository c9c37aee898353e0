using System.Collections.Generic;
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface IAccessRightRepository
    {
        AccessRight GetAccessRight(long IDAB, long IDUser, string objectNO, string operate);

        IList<AccessRight> GetAccessRights(long IDAB, long IDUser);

        void Save(AccessRight accessRight);
    }
}
