/*
 * Looks up an appSettings entry by name in the application config and returns its value, or an
 * empty string when the key is absent.
 */
using System.Configuration;

namespace Zero.WebHelper
{
    public static class ConfigerHelper
    {
        public static string GetString(string name)
        {
            var result = "";

            if (ConfigurationManager.AppSettings[name] != null)
            {
                result = ConfigurationManager.AppSettings[name].ToString();
            }

            return result;
        }
    }
}
