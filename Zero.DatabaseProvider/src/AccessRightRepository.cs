using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public class AccessRightRepository : IAccessRightRepository
    {
        /// <summary>
        /// 对象访问权限; 未设置的对象默认可以访问
        /// </summary>
        public AccessRight GetAccessRight(long IDAB, long IDUser, string objectNO, string operate)
        {
            AccessRight accessRight = Query(IDAB, IDUser).FirstOrDefault(c => c.ObjectNO == objectNO && c.Operate == operate);
            return accessRight ?? new AccessRight { IDAB = IDAB, IDUser = IDUser, ObjectNO = objectNO, Operate = operate, IsAccessRight = 1 };
        }

        public IList<AccessRight> GetAccessRights(long IDAB, long IDUser)
        {
            return Query(IDAB, IDUser).ToList();
        }

        private IQueryable<AccessRight> Query(long IDAB, long IDUser)
        {
            return entities.TAccessRight.Where(c => c.FIDAB == IDAB && c.FIDUser == IDUser)
                .Select(c => new AccessRight { IDAB = c.FIDAB, IDUser = c.FIDUser, ObjectNO = c.FObjectNO, Operate = c.FOperate, IsAccessRight = c.FIsAccessRight });
        }

        public void Save(AccessRight accessRight)
        {
            TAccessRight entity = entities.TAccessRight.FirstOrDefault(c => c.FIDAB == accessRight.IDAB && c.FIDUser == accessRight.IDUser && c.FObjectNO == accessRight.ObjectNO && c.FOperate == accessRight.Operate);
            if (entity == null)
            {
                entity = new TAccessRight { FIDAB = accessRight.IDAB, FIDUser = accessRight.IDUser, FObjectNO = accessRight.ObjectNO, FOperate = accessRight.Operate };
                entities.AddToTAccessRight(entity);
            }
            entity.FIsAccessRight = accessRight.IsAccessRight;
            entities.SaveChanges();
        }

        private Entities entities = new Entities();
    }
}
