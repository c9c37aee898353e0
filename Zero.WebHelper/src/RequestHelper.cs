/*
 * Reads a named value from the current ASP.NET request (the Request indexer searches query string,
 * form, cookies and server variables) and converts it to a typed value. Each getter falls back to
 * the caller's default when the value is missing or empty, fails to parse, or parses to zero or
 * DateTime.MinValue. GetPath gives the application root with a trailing slash.
 */
using System;
using Zero.WebHelper;

namespace Zero.WebHelper
{
    public static class RequestHelper
    {
        public static Int16 GetShort(string name, Int16 defaultVal = 0)
        {
            Int16 result = defaultVal;

            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request[name]))
            {
                return defaultVal;
            }

            // A failed parse, including overflow such as "40000", leaves result at 0. So a bad
            // value and a literal "0" both return defaultVal: with a default of 5, "abc" and "0"
            // both give 5.
            Int16.TryParse(System.Web.HttpContext.Current.Request[name].ToString(), out result);
            if (result == 0) result = defaultVal;

            return result;
        }

        public static string GetString(string name, string defaultVal = "")
        {
            string result = defaultVal;

            if (!(string.IsNullOrEmpty(System.Web.HttpContext.Current.Request[name])))
            {
                result = System.Web.HttpContext.Current.Request[name].ToString();
            }

            return result;
        }

        public static decimal GetDecimal(string name, decimal defaultVal)
        {
            decimal result = defaultVal;

            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request[name]))
            {
                return defaultVal;
            }

            // As with the integer getters, "0", "0.00" and unparsable text all map to defaultVal.
            decimal.TryParse(System.Web.HttpContext.Current.Request[name].ToString(), out result);
            if (result == 0) result = defaultVal;

            return result;
        }

        public static Int64 GetLong(string name, Int64 defaultVal = 0)
        {
            Int64 result = defaultVal;

            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request[name]))
            {
                return defaultVal;
            }

            Int64.TryParse(System.Web.HttpContext.Current.Request[name].ToString(), out result);
            if (result == 0) result = defaultVal;

            return result;
        }

        public static Int32 GetInt(string name, Int32 defaultVal)
        {
            Int32 result = defaultVal;

            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request[name]))
            {
                return defaultVal;
            }

            Int32.TryParse(System.Web.HttpContext.Current.Request[name].ToString(), out result);
            if (result == 0) result = defaultVal;

            return result;
        }

        public static DateTime GetDateTime(string name, DateTime defaultVal)
        {
            DateTime result = defaultVal;

            // The date culture comes from the "WA_Language" cookie, falling back to "en-gb". A
            // cookie value that is not a known culture name makes the CultureInfo constructor
            // throw.
            string languageCode = "en-gb";
            System.Web.HttpCookie languageCookie = System.Web.HttpContext.Current.Request.Cookies.Get("WA_Language");
            if (languageCookie != null)
            {
                languageCode = languageCookie.Value;
            }

            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(languageCode, false);

            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request[name]))
            {
                return defaultVal;
            }

            // Under en-gb, "03/04/2020" parses as 3 April. A failed parse leaves MinValue, which
            // the next line turns into defaultVal.
            DateTime.TryParse(System.Web.HttpContext.Current.Request[name].ToString(), culture, System.Globalization.DateTimeStyles.None, out result);
            if (result == DateTime.MinValue) result = defaultVal;

            return result;
        }

        public static string GetPath()
        {
            string result = System.Web.HttpContext.Current.Request.ApplicationPath;
            // A site at the root gets "/" from ApplicationPath and keeps it, while "/app" becomes
            // "/app/".
            if (result.Length > 1) 
            {
                result += "/";
            }
            return result;
        }
    }
}
