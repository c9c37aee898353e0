using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using Zero.Core.Services;
using Zero.DatabaseProvider;

namespace QuadaVan.Tests
{
    // The desktop mode on the desktop start (scripts/site.sh start desktop: IsWebSite false), which
    // scripts/test.sh runs after the website tests, with this class alone.
    public class DesktopTests
    {
        // the administrator password this class set last; before the first, none is set
        private static string current;

        // sets a new administrator password (TInfor Password) as the company list does, typing the current one, and returns it
        private static string SetPassword(Site site)
        {
            if (current == null)
                Site.Scalar("delete from TInfor where FKey = 'Password'");
            string password = "p" + Guid.NewGuid().ToString("N").Substring(0, 7);
            Assert.Contains("\"Success\"", site.Post("/Ajax/Base/SetSoftPassword.ashx", "pwd", current ?? "", "password", password));
            Assert.NotEqual(password, Site.Scalar("select FValue from TInfor where FKey = 'Password'"));
            return current = password;
        }

        // creates a company of the given kind through Soft/Regist.aspx's handler and returns the mail its administrator got
        private static string Create(Site site, string password, string email, string kind = "f")
        {
            string answer = site.Post("/Ajax/Soft/Regist.ashx", "pwd", password, "IsCom", kind, "cheCPAFirm", "e", "txtEmail", email, "txtCompanyNO", "Desk of " + email,
                "txtContactPerson", "Pat", "txtContact", "555", "ddlFlag", "United States", "ddlIndustry", "Retail", "txtOtherIndus", "", "cur", "USD", "curName", "US Dollar");
            Assert.Contains("/Main/Register.aspx?IDAB=", answer);
            return Site.Mail(email);
        }

        private static long IDAB(string email)
        {
            return Convert.ToInt64(Site.Scalar("select FIDAB from TAccountBook where FEmail = @p0", email));
        }

        [Fact]
        public void TheDesktopStartListsTheCompanies()
        {
            Site site = new Site();
            Assert.Equal("/Soft/List.aspx", Site.Location(site.Get("/")));
            Assert.Contains("/Ajax/Base/GetCompanyList.ashx", site.GetText("/Soft/List.aspx"));

            string email = Site.NewEmail();
            Create(site, SetPassword(site), email);
            long records = Convert.ToInt64(Site.Scalar("select count(*) from TAccountBook"));
            string page = site.GetText("/Ajax/Base/GetCompanyList.ashx?rows=1&page=1");
            Assert.Contains("\"records\":" + records + ",\"total\":" + records + ",", page);
            Assert.Contains("[\"\",\"Desk of " + email + "\",\"" + email + "\",\"555\",\"Pat\",\"United States\"," + IDAB(email) + "]",
                site.GetText("/Ajax/Base/GetCompanyList.ashx?rows=" + records + "&page=1"));
        }

        [Fact]
        public void OnlyTheAdministratorPasswordCreatesACompany()
        {
            Site site = new Site();
            string password = SetPassword(site);
            Assert.Contains("\"Error\"", site.Post("/Ajax/Base/SetSoftPassword.ashx", "pwd", "x" + password, "password", "y" + password));
            Assert.Equal("/Soft/list.aspx", Site.Location(site.Get("/Soft/Regist.aspx?pwd=x" + password)));
            Assert.Equal("/Soft/list.aspx", Site.Location(site.Get("/Soft/Regist.aspx?pwd=" + password.ToUpperInvariant())));
            Assert.Contains("value=\"United States\"", site.GetText("/Soft/Regist.aspx?pwd=" + password));

            string email = Site.NewEmail();
            Assert.Contains("\"Error\"", site.Post("/Ajax/Soft/Regist.ashx", "pwd", "x" + password, "txtEmail", email, "ddlFlag", "United States"));
            Assert.Null(Site.Scalar("select FIDAB from TAccountBook where FEmail = @p0", email));

            string link = Regex.Match(Create(site, password, email, "p"), @"http://127\.0\.0\.1:8080(/Main/CompleteRegist\.aspx\?[^""<]+)").Groups[1].Value;
            Assert.Equal("/Soft/PersonalIndex.aspx", Site.Location(site.Get(WebUtility.HtmlDecode(link))));
            Assert.Contains("Desk of " + email, site.GetText("/Soft/PersonalIndex.aspx"));
        }

        [Fact]
        public void DesktopSignInOpensTheCompanysDashboard()
        {
            Site site = new Site();
            string email = Site.NewEmail();
            string mailed = Site.PasswordIn(Create(site, SetPassword(site), email));
            long idab = IDAB(email);
            Assert.Contains("Desk of " + email, site.GetText("/Soft/Login.aspx?IDAB=" + idab));
            string personal = Regex.Match(site.GetText("/Soft/LoginPersonal.aspx"), @"name=""IDAB"" value=""(\d+)""").Groups[1].Value;
            Assert.Equal("p", Site.Scalar("select FCpafirm from TAccountBook where FIDAB = @p0", long.Parse(personal)));

            // the company is confirmed through its mail; the user signs in to that company only
            site.Get(WebUtility.HtmlDecode(Regex.Match(Site.Mail(email), @"http://127\.0\.0\.1:8080(/Main/CompleteRegist\.aspx\?[^""<]+)").Groups[1].Value));
            Site user = new Site();
            Assert.Contains("\"error\"", user.Post("/Ajax/Main/Login.ashx", "IDAB", "1", "txtEmail", email, "txtPassword", mailed));
            Assert.Contains("/Soft/Index.aspx", user.Post("/Ajax/Main/Login.ashx", "IDAB", idab.ToString(), "txtEmail", email, "txtPassword", mailed));
            string dashboard = user.GetText("/Soft/Index.aspx");
            Assert.Contains("Desk of " + email, dashboard);
            Assert.Contains(email + " |", dashboard);
        }

        [Fact]
        public void OnlyTheAdministratorPasswordDeletesACompany()
        {
            Site site = new Site();
            string password = SetPassword(site);
            string email = Site.NewEmail();
            Create(site, password, email);
            long idab = IDAB(email);

            Assert.Contains("\"Error\"", site.Post("/Ajax/Soft/DeleteCompany.ashx?pwd=x" + password, "IDAB", idab.ToString()));
            Assert.Equal(idab, IDAB(email));
            Assert.Contains("\"Success\"", site.Post("/Ajax/Soft/DeleteCompany.ashx?pwd=" + password, "IDAB", idab.ToString()));
            Assert.Null(Site.Scalar("select FIDAB from TAccountBook where FIDAB = @p0", idab));
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("select count(*) from TUser where FEmail = @p0", email)));
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("select count(*) from TCurrency where FIDAB = @p0", idab)));
        }

        [Fact]
        public void TheTrialEndsNinetyDaysAfterItsStart()
        {
            Site site = new Site();
            string email = Site.NewEmail();
            string mailed = Site.PasswordIn(Create(site, SetPassword(site), email));
            site.Get(WebUtility.HtmlDecode(Regex.Match(Site.Mail(email), @"http://127\.0\.0\.1:8080(/Main/CompleteRegist\.aspx\?[^""<]+)").Groups[1].Value));
            Assert.Equal(HttpStatusCode.OK, site.Get("/Base/AccountList.aspx").StatusCode);

            string start = (string)Site.Scalar("select FValue from TInfor where FKey = 'StartDate'");
            try
            {
                Site.Scalar("update TInfor set FValue = @p0 where FKey = 'StartDate'", DateTime.Now.AddDays(-91).ToString("yyyy-MM-dd"));
                Assert.Equal("/Main/NoAccessRight.aspx", Site.Location(site.Get("/Base/AccountList.aspx")));
            }
            finally
            {
                Site.Scalar("update TInfor set FValue = @p0 where FKey = 'StartDate'", start);
            }
        }

        [Fact]
        public void TheBackupDownloadsAndRestoresTheDatabase()
        {
            Site site = new Site();
            string email = Site.NewEmail();
            Create(site, SetPassword(site), email);

            string url = Regex.Match(site.GetText("/Soft/Backup.aspx"), @"""Value"":""(/Upload/backup\d+\.bak)""").Groups[1].Value;
            Assert.Equal(HttpStatusCode.OK, site.Get(url).StatusCode);
            Site.Scalar("update TAccountBook set FName = 'Changed' where FEmail = @p0", email);

            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            new DBOperateService(new DBOperateRepository()).Restore(Path.Combine(root, "QuadaVan/src" + url));
            Assert.Equal("Desk of " + email, Site.Scalar("select FName from TAccountBook where FEmail = @p0", email));
        }

        // Mono's installutil as the Windows Installer host of Zero.CustomInstaller, with its own home (Mono's registry)
        // and Cacls.exe's stand-in on the PATH; each install counts in HKCU\Software\DraviNex Countpro
        [Fact]
        public void TheFourthInstallIsRefused()
        {
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            string home = Path.Combine(Path.GetTempPath(), "install" + Guid.NewGuid().ToString("N"));
            string values = Path.Combine(home, ".mono/registry/CurrentUser/software/dravinex/values.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(values));
            File.WriteAllText(values, "<values><value name=\"Countpro\" type=\"int\">2</value></values>");
            try
            {
                Func<string> install = () =>
                {
                    // installutil takes a path beginning with '/' for an option
                    string assembly = string.Concat(Enumerable.Repeat("../", home.Count(c => c == '/'))) + root.TrimStart('/') + "/QuadaVan/src/bin/QuadaVan.dll";
                    ProcessStartInfo start = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe " + assembly)
                    {
                        WorkingDirectory = home, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
                    };
                    start.EnvironmentVariables["HOME"] = home;
                    start.EnvironmentVariables["TMPDIR"] = home;
                    start.EnvironmentVariables["PATH"] = root + "/stubs/Cacls:" + Environment.GetEnvironmentVariable("PATH");
                    using (Process process = Process.Start(start))
                    {
                        string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                        process.WaitForExit();
                        return output;
                    }
                };
                Func<string> count = () => Regex.Match(File.ReadAllText(values), @"name=""Countpro""\s+type=""int"">(\d+)<").Groups[1].Value;

                Assert.Contains("M: OnCommitted", install());
                Assert.Equal("3", count());
                Assert.DoesNotContain("IP---End", File.ReadAllText(Path.Combine(home, "DraviNexSetup.log")));
                Assert.DoesNotContain("M: OnCommitted", install());
                Assert.Equal("3", count());
            }
            finally
            {
                Directory.Delete(home, true);
            }
        }
    }
}
