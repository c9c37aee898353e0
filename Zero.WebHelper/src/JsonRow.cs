/*
 * Holds one row as a string key and an untyped ArrayList of cell values, both public fields.
 */
using Zero.WebHelper;
using MSEntity = Zero.DatabaseProvider.Entities;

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
