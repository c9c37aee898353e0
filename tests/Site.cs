using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;

namespace QuadaVan.Tests
{
    // The running site (scripts/site.sh start) seen as a browser: cookies kept, redirects not followed.
    public class Site
    {
        public const string Root = "http://127.0.0.1:8080";

        public readonly CookieContainer Cookies = new CookieContainer();

        private readonly HttpClient client;

        public Site()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromMinutes(2) };
        }

        public HttpResponseMessage Get(string path)
        {
            return client.GetAsync(Root + path).Result;
        }

        public string GetText(string path)
        {
            return Get(path).Content.ReadAsStringAsync().Result;
        }

        public string Post(string path, params string[] fields)
        {
            var values = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                values.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            }
            return client.PostAsync(Root + path, new FormUrlEncodedContent(values)).Result.Content.ReadAsStringAsync().Result;
        }

        // the path a redirect points to
        public static string Location(HttpResponseMessage response)
        {
            Xunit.Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            return response.Headers.Location.IsAbsoluteUri ? response.Headers.Location.PathAndQuery : response.Headers.Location.OriginalString;
        }

        public static string NewEmail()
        {
            return "user" + Guid.NewGuid().ToString("N").Substring(0, 12) + "@example.com";
        }

        // signs up a company of the given kind (f enterprise, s standard, p personal) and returns the mail it received
        public string SignUp(string email, string kind = "f")
        {
            string answer = Post("/Ajax/Main/Register.ashx", "IsCom", kind, "cheCPAFirm", "e", "txtEmail", email, "txtCompanyNO", "Company of " + email,
                "txtContactPerson", "Pat", "txtContact", "555", "ddlFlag", "United States", "ddlIndustry", "Retail", "txtOtherIndus", "", "cur", "USD", "curName", "US Dollar");
            Xunit.Assert.Contains("/Main/Register.aspx?IDAB=", answer);
            return Mail(email);
        }

        public void SignUpAndConfirm(string email, string kind = "f")
        {
            string link = Regex.Match(SignUp(email, kind), @"http://127\.0\.0\.1:8080(/Main/CompleteRegist\.aspx\?[^""<]+)").Groups[1].Value;
            Xunit.Assert.Equal(kind == "p" ? "/Soft/PersonalIndex.aspx" : "/Main/Index.aspx", Location(Get(WebUtility.HtmlDecode(link))));
        }

        // starts the free 3-month trial of the signed-in company, as the home page's link does
        public void StartTrial()
        {
            Xunit.Assert.Contains("/Main/Index.aspx", Post("/Ajax/SubscribeHandle/SaveTrial.ashx"));
        }

        public static string PasswordIn(string mail)
        {
            return Regex.Match(mail, @"password=(\d{6})").Groups[1].Value;
        }

        // the newest mail to this address in .data/mail (the mail stand-in's folder)
        public static string Mail(string to)
        {
            string folder = Path.Combine(RepositoryRoot(), ".data", "mail");
            for (int i = 0; i < 50; i++)
            {
                string mail = Directory.GetFiles(folder, "*.eml").OrderByDescending(File.GetLastWriteTimeUtc)
                    .Select(File.ReadAllText).FirstOrDefault(text => text.Contains("To: " + to));
                if (mail != null)
                {
                    return mail;
                }
                Thread.Sleep(100);
            }
            throw new InvalidOperationException("no mail to " + to);
        }

        public static object Scalar(string sql, params object[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationServices"].ConnectionString))
            {
                connection.Open();
                SqlCommand command = new SqlCommand(sql, connection);
                for (int i = 0; i < parameters.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, parameters[i]);
                }
                return command.ExecuteScalar();
            }
        }

        private static string RepositoryRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "QuadaVan.sln")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }
}
