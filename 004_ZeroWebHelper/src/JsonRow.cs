using Zero.WebHelper;
using Zero.Core.Entities;
using MSEntity = Zero.DatabaseProvider.Entities;
using ZOEntity = Zero.Core.Entities;
using ZODTO = Zero.Core.DataTransferObjects;

namespace Zero.WebHelper
{
    public class JsonRow
    {
        /// <summary>
        /// 每一行的Key
        /// </summary>
        public string id;
        /// <summary>
        /// 每一行的內容
        /// </summary>
        public System.Collections.ArrayList cell;
    }
}
