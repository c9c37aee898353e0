/*
 * Serializes any object to a JSON string with JavaScriptSerializer; a null object yields an empty
 * string instead of "null".
 */
using System.Web.Script.Serialization;

namespace Zero.WebHelper
{
    public static class Json
    {
        public static string Get(object data)
        {
            string s = "";
            if(data!=null)
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                s = serializer.Serialize(data);
            }
            return s;
        }
    }
}
