/*
 * Reads typed values from the current request's posted form fields, each falling back to a
 * caller-supplied default. Missing or empty fields return the default at once; numbers are parsed
 * with the server's current culture.
 */
using System;
using Zero.WebHelper;

namespace Zero.WebHelper
{
    public static class RequestFormHelper
    {
        public static Int16 GetShort(string name, Int16 defaultVal)
        {
            Int16 result = defaultVal;

            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request.Form[name]))
            {
                return defaultVal;
            }

            // E.g. "abc", or "40000" which overflows Int16, fails to parse; TryParse leaves 0 and
            // the next line turns it into defaultVal.
            Int16.TryParse(System.Web.HttpContext.Current.Request.Form[name].ToString(), out result);
            // This also replaces a genuine posted 0, so these getters return 0 only when
            // defaultVal is 0.
            if (result == 0) result = defaultVal;

            return result;
        }

        public static string GetString(string name, string defaultVal)
        {
            string result = defaultVal;

            // A whitespace-only value counts as present and is returned as is.
            if (!(string.IsNullOrEmpty(System.Web.HttpContext.Current.Request.Form[name])))
            {
                result = System.Web.HttpContext.Current.Request.Form[name].ToString();
            }

            return result;
        }

        public static decimal GetDecimal(string name, decimal defaultVal)
        {
            decimal result = defaultVal;

            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request.Form[name]))
            {
                return defaultVal;
            }

            // Which decimal separator is accepted follows the server's current culture.
            decimal.TryParse(System.Web.HttpContext.Current.Request.Form[name].ToString(), out result);
            if (result == 0) result = defaultVal;

            return result;
        }

        public static Int64 GetLong(string name, Int64 defaultVal)
        {
            Int64 result = defaultVal;

            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request.Form[name]))
            {
                return defaultVal;
            }

            Int64.TryParse(System.Web.HttpContext.Current.Request.Form[name].ToString(), out result);
            if (result == 0) result = defaultVal;

            return result;
        }

        public static Int32 GetInt(string name, Int32 defaultVal)
        {
            Int32 result = defaultVal;

            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request.Form[name]))
            {
                return defaultVal;
            }

            Int32.TryParse(System.Web.HttpContext.Current.Request.Form[name].ToString(), out result);
            if (result == 0) result = defaultVal;

            return result;
        }

        /// <summary>
        /// Returns 1 for any non-empty value and 0 when the field is missing or empty; the value
        /// itself is never parsed.
        /// </summary>
        public static Int16 GetShortAccessRight(string name)
        {
            if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request.Form[name]))
            {
                return 0;
            }

            return 1;
        }
    }
}
