using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// 系统设置 TSystemProfile (账套, 类型, 键, 值)
    /// </summary>
    public class SystemProfileRepository : ISystemProfileRepository
    {
        public SystemProfile GetSystemProfile(long IDAB, string SystemType, string Key)
        {
            return entities.TSystemProfile.Where(c => c.FIDAB == IDAB && c.FSystemType == SystemType && c.FKey == Key)
                .Select(c => new SystemProfile { IDAB = c.FIDAB, SystemType = c.FSystemType, Key = c.FKey, Value = c.FValue })
                .FirstOrDefault();
        }

        public void SaveSystemProfile(SystemProfile systemProfile)
        {
            TSystemProfile entity = entities.TSystemProfile.FirstOrDefault(c => c.FIDAB == systemProfile.IDAB && c.FSystemType == systemProfile.SystemType && c.FKey == systemProfile.Key);
            if (entity == null)
            {
                entity = new TSystemProfile { FIDAB = systemProfile.IDAB, FSystemType = systemProfile.SystemType, FKey = systemProfile.Key };
                entities.AddToTSystemProfile(entity);
            }
            entity.FValue = systemProfile.Value;
            entities.SaveChanges();
        }

        private Entities entities = new Entities();
    }
}
