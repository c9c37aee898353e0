/*
 * Declares access right lookup for one user by object number and operate string, a per-user list
 * within an IDAB, and save.
 */
using System.Collections.Generic;
using Zero.Core.Model;

namespace Zero.Core.Services
{
    public interface IAccessRightService
    {
        AccessRight GetAccessRight(long IDAB, long IDUser,string objectNO,string operate);

        IList<AccessRight> GetAccessRights(long IDAB,long IDUser);

        void Save(AccessRight accessRight);
    }
}
