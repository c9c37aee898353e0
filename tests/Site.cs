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

        // The named fields of the form or fieldset with this id as the page renders them and formFields (post.js) sends
        // them: inputs with their values (checkboxes and radios only when checked, no buttons), selects with the value that
        // the page picks (bill.js's data-value, else the selected option, else the first).
        public static Dictionary<string, string> Fields(string page, string id)
        {
            string form = FormHtml(page, id);
            var fields = new Dictionary<string, string>();
            foreach (Match tag in Regex.Matches(form, "<input[^>]*>|<select[^>]*>.*?</select>", RegexOptions.Singleline))
            {
                Dictionary<string, string> a = Attributes(tag.Value);
                string type = a.ContainsKey("type") ? a["type"] : "text";
                if (!a.ContainsKey("name") || type == "button" || (type == "checkbox" || type == "radio") && !a.ContainsKey("checked"))
                {
                    continue;
                }
                if (!tag.Value.StartsWith("<select"))
                {
                    fields[a["name"]] = a.ContainsKey("value") ? a["value"] : "";
                    continue;
                }
                Match option = Regex.Match(tag.Value, "<option[^>]*selected[^>]*>");
                option = option.Success ? option : Regex.Match(tag.Value, "<option[^>]*>");
                fields[a["name"]] = a.ContainsKey("data-value") ? a["data-value"] : option.Success ? Attributes(option.Value)["value"] : "";
            }
            return fields;
        }

        // the fields of the form (Fields) in pairs for Post, with the given values in place of the ones the page shows (or
        // a checkbox checked); a value for a field that the form lacks fails the test
        public static string[] Form(string page, string id, params object[] values)
        {
            Dictionary<string, string> fields = Fields(page, id);
            string form = FormHtml(page, id);
            for (int i = 0; i < values.Length; i += 2)
            {
                Xunit.Assert.True(form.Contains("name=\"" + values[i] + "\""), id + " has no field " + values[i]);
                fields[(string)values[i]] = Convert.ToString(values[i + 1], System.Globalization.CultureInfo.InvariantCulture);
            }
            return fields.SelectMany(field => new[] { field.Key, field.Value }).ToArray();
        }

        // the choices of a select as the page offers them: its options, or bill.js's data-list "id:text;id:text", as text -> value
        public static Dictionary<string, string> Choices(string page, string name)
        {
            string select = Regex.Match(page, "<select[^>]*name=\"" + name + "\"[^>]*>.*?</select>", RegexOptions.Singleline).Value;
            Dictionary<string, string> a = Attributes(select);
            if (a.ContainsKey("data-list"))
            {
                return a["data-list"].Split(';').ToDictionary(c => c.Substring(c.IndexOf(':') + 1), c => c.Substring(0, c.IndexOf(':')));
            }
            return Regex.Matches(select, "<option([^>]*)>([^<]*)</option>").Cast<Match>().ToDictionary(o => WebUtility.HtmlDecode(o.Groups[2].Value), o => Attributes(o.Groups[1].Value)["value"]);
        }

        private static string FormHtml(string page, string id)
        {
            string form = Regex.Match(page, "<(fieldset|form)[^>]*id=\"" + id + "\".*?</\\1>", RegexOptions.Singleline).Value;
            Xunit.Assert.False(form == "", "the page has no " + id);
            return form;
        }

        private static Dictionary<string, string> Attributes(string tag)
        {
            var attributes = new Dictionary<string, string>();
            foreach (Match a in Regex.Matches(tag.Substring(0, tag.IndexOf('>') < 0 ? tag.Length : tag.IndexOf('>') + 1), "([\\w-]+)=\"([^\"]*)\""))
            {
                attributes[a.Groups[1].Value] = WebUtility.HtmlDecode(a.Groups[2].Value);
            }
            return attributes;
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
