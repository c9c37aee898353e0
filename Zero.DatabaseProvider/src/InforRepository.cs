using System.Linq;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// 系统信息 TInfor (键值)
    /// </summary>
    public class InforRepository : IInforRepository
    {
        public string GetInfor(string key)
        {
            TInfor infor = entities.TInfor.FirstOrDefault(c => c.FKey == key);
            return infor == null ? "" : infor.FValue;
        }

        public void SetInfor(string key, string value)
        {
            TInfor infor = entities.TInfor.FirstOrDefault(c => c.FKey == key);
            if (infor == null)
            {
                infor = new TInfor { FKey = key };
                entities.AddToTInfor(infor);
            }
            infor.FValue = value;
            entities.SaveChanges();
        }

        private Entities entities = new Entities();
    }
}
