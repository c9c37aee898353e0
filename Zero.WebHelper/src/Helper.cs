/*
 * Static helpers for web pages: the Unity container kept in application state, date display and
 * month splitting, file downloads written into the current response, CSV field quoting, and the
 * keep-login token. Methods that read System.Web.HttpContext.Current work only while a request is
 * being served. IsKeepToken recomputes the value with KeepToken, so a cookie matches only if it
 * came from the same IDAB, IDUser and password.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Unity;
using Microsoft.Practices.Unity.Configuration;
using Zero.Core;
using Zero.WebHelper;
using Zero.DatabaseProvider;

namespace Zero.WebHelper
{
    public static class Helper
    {
        public static IUnityContainer getContainer()
        {
            // Returns whatever was stored earlier under the application key "container"; the cast
            // gives null if nothing is stored and throws if it holds another type.
            return (IUnityContainer)System.Web.HttpContext.Current.Application["container"];
        }
        
        public static string FormatEmpDate(DateTime date)
        {
            string result = "";
            // Dates on or before 1 January 1900 give an empty string; otherwise day/month/year
            // without zero padding, e.g. 5 March 2021 becomes "5/3/2021".
            if (date > new DateTime(1900, 1, 1))
            {
                result = string.Format("{0}/{1}/{2}", date.Day, date.Month, date.Year);
            }
            return result;
        }

        public static string FormatDate(DateTime date)
        {
            return date.ToShortDateString();
        }

        /// <summary>
        /// Splits from..to into pieces that each stay inside one calendar month, e.g. 15 Jan to 10
        /// Mar gives 15 Jan-31 Jan, 1 Feb-end of Feb and 1 Mar-10 Mar; from later than to gives an
        /// empty list.
        /// </summary>
        public static List<ViewModels.DateRange> GetDateRange(DateTime from, DateTime to)
        {
            List<ViewModels.DateRange> result = new List<ViewModels.DateRange>();

            DateTime fromRange = from;
            DateTime toRange = DateTime.MinValue;
            while (fromRange <= to)
            {
                // Last day of fromRange's month, at midnight: the first of the next month minus
                // one day.
                toRange = (new DateTime(fromRange.AddMonths(1).Year, fromRange.AddMonths(1).Month, 1)).AddDays(-1);

                if (to <= toRange)
                {
                    toRange = to;
                }

                result.Add(new ViewModels.DateRange() { From = fromRange, To = toRange });

                // The next piece starts the day after this one ends, at midnight, so only the
                // first piece keeps from's time of day.
                fromRange = toRange.AddDays(1);
            }

            return result;
        }
        
        public static void ExportFile(byte[] fileContents, string contentType, string fileDownloadName)
        {
            System.Web.HttpContext.Current.Response.ContentType = contentType;
                
            // Without a name, no Content-Disposition header is added and the response encoding is
            // left as it was.
            if (!string.IsNullOrEmpty(fileDownloadName))
            {
                var contentDisposition = new System.Net.Mime.ContentDisposition { FileName = fileDownloadName };

                string headerValue = contentDisposition.ToString();
                System.Web.HttpContext.Current.Response.AddHeader("Content-Disposition", headerValue);

                System.Web.HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.UTF8;
            }
            // Prefixes the UTF-8 byte order mark EF BB BF whatever contentType is; the response is
            // written to but not ended here.
            byte[] newArray = new byte[fileContents.Length + 3];
            newArray[0] = 0xef;
            newArray[1] = 0xbb;
            newArray[2] = 0xbf;
            Array.Copy(fileContents, 0, newArray, 3, fileContents.Length);
            System.Web.HttpContext.Current.Response.OutputStream.Write(newArray, 0, newArray.Length);
        }

        // CSV 的一个字段: 含逗号、引号或换行时加引号 (引号成对)
        public static string CsvField(object value)
        {
            string text = Convert.ToString(value) ?? "";
            // Text with no comma, quote, CR or LF passes through unchanged; otherwise a"b,c
            // becomes "a""b,c".
            if (text.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0)
            {
                return text;
            }
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        // 保持登录的 Token cookie: 以用户密码为键对 IDAB 与 IDUser 做 HMAC, 只有用密码登录时写入的才对得上
        public static string KeepToken(long IDAB, long IDUser, string password)
        {
            // A null password keys the HMAC with an empty byte array.
            using (var hmac = new System.Security.Cryptography.HMACSHA256(Encoding.UTF8.GetBytes(password ?? "")))
            {
                // The message is "IDAB:IDUser" in UTF-8, and the 32-byte hash comes back as 64
                // uppercase hex characters without dashes.
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(IDAB + ":" + IDUser))).Replace("-", "");
            }
        }

        // 保持登录的 Keep/IDAB/IDUser cookie 是否带着该用户的 Token
        public static bool IsKeepToken(System.Web.HttpRequest request, long IDAB, long IDUser, Zero.Core.Model.User user)
        {
            System.Web.HttpCookie token = request.Cookies.Get("Token");
            // False when the user or the Token cookie is missing; otherwise the cookie must equal
            // a token built from the user's current Password, so a password change stops older
            // cookies matching.
            return user != null && token != null && token.Value == KeepToken(IDAB, IDUser, user.Password);
        }
    }
}
