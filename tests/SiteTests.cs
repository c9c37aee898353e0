using System.Net;
using Xunit;

namespace QuadaVan.Tests
{
    // The jobs of sign-up, sign-in and the dashboard, driven over HTTP on the running site.
    public class SiteTests
    {
        [Fact]
        public void SignUpStoresTheCompanyAndMailsTheConfirmation()
        {
            Site site = new Site();
            string email = Site.NewEmail();
            string mail = site.SignUp(email);

            Assert.Contains("/Main/CompleteRegist.aspx?email=", mail);
            Assert.Equal(0, (int)Site.Scalar("select a.FIsValid from TAccountBook a where a.FEmail = @p0", email));
            Assert.Equal(HttpStatusCode.OK, site.Get("/Main/Register.aspx?IDAB=1").StatusCode);
        }

        [Fact]
        public void ConfirmingSeedsTheCompanyAndOpensTheDashboard()
        {
            Site site = new Site();
            string email = Site.NewEmail();
            site.SignUpAndConfirm(email);

            long IDAB = (long)Site.Scalar("select FIDAB from TAccountBook where FEmail = @p0 and FIsValid = 1", email);
            Assert.Equal(32, (int)Site.Scalar("select count(*) from TAccount where FIDAB = @p0", IDAB));
            Assert.Equal(3, (int)Site.Scalar("select count(*) from TBusinessEntity where FIDAB = @p0", IDAB));
            Assert.Contains("Company of " + email, site.GetText("/Main/Index.aspx"));
        }

        [Fact]
        public void SignInChecksThePasswordAndKeepRestoresTheSession()
        {
            string email = Site.NewEmail();
            Site first = new Site();
            first.SignUpAndConfirm(email);
            string password = Site.PasswordIn(Site.Mail(email));

            Site wrong = new Site();
            Assert.Contains("\"error\"", wrong.Post("/Ajax/Main/Login.ashx", "txtEmail", email, "txtPassword", "x" + password));
            Assert.Equal("/Main/Logout.aspx", Site.Location(wrong.Get("/Main/Index.aspx")));

            Site right = new Site();
            Assert.Contains("/Main/Index.aspx", right.Post("/Ajax/Main/Login.ashx", "txtEmail", email, "txtPassword", password, "Keep", "yes"));
            Assert.Contains("Company of " + email, right.GetText("/Main/Index.aspx"));

            Site later = new Site();
            foreach (Cookie cookie in right.Cookies.GetCookies(new System.Uri(Site.Root)))
            {
                if (cookie.Name != "ASP.NET_SessionId")
                {
                    later.Cookies.Add(cookie);
                }
            }
            Assert.Equal("/Main/Index", Site.Location(later.Get("/Ajax/Login_Keep.ashx")));
            Assert.Contains("Company of " + email, later.GetText("/Main/Index"));
        }

        [Fact]
        public void TheDemoSignsIntoTheDemoCompanies()
        {
            Site site = new Site();
            Assert.Equal("/Main/Index.aspx", Site.Location(site.Get("/Main/ValuedTrip.aspx")));
            Assert.Contains("Demo Trading Company", site.GetText("/Main/Index.aspx"));

            Site standard = new Site();
            Assert.Equal("/Main/Index_SE.aspx", Site.Location(standard.Get("/Main/ValuedTrip.aspx?IsStandard=1")));

            Site personal = new Site();
            Assert.Equal("/Soft/PersonalIndex.aspx", Site.Location(personal.Get("/Main/ValuedTrip.aspx?IsPersonal=1")));
            Assert.Contains("Demo Personal Accounts", personal.GetText("/Soft/PersonalIndex.aspx"));
        }

        [Fact]
        public void TheFacebookLandingRestoresAKeptSession()
        {
            string email = Site.NewEmail();
            Site first = new Site();
            first.SignUpAndConfirm(email);
            Site kept = new Site();
            kept.Post("/Ajax/Main/Login.ashx", "txtEmail", email, "txtPassword", Site.PasswordIn(Site.Mail(email)), "Keep", "yes");

            Site site = new Site();
            Assert.Equal(HttpStatusCode.OK, site.Get("/Main/Facebookmain.aspx").StatusCode);
            foreach (Cookie cookie in kept.Cookies.GetCookies(new System.Uri(Site.Root)))
            {
                if (cookie.Name != "ASP.NET_SessionId")
                {
                    site.Cookies.Add(cookie);
                }
            }
            Assert.Equal("/Main/Index.aspx", Site.Location(site.Get("/Main/Facebookmain.aspx")));
        }

        [Fact]
        public void ForgotPasswordMailsThePassword()
        {
            string email = Site.NewEmail();
            string password = Site.PasswordIn(new Site().SignUp(email));

            Site site = new Site();
            Assert.Contains("error", site.Post("/Ajax/Main/Forget.asmx", "txtUser", "nobody" + email));
            Assert.Contains("/Main/ForgetPW.aspx", site.Post("/Ajax/Main/Forget.asmx", "txtUser", email));
            string mail = Site.Mail(email);
            Assert.Contains("Subject: Your DraviNex password", mail);
            Assert.Contains(password, mail);
        }

        [Fact]
        public void SignOutEndsTheSession()
        {
            Site site = new Site();
            site.Get("/Main/ValuedTrip.aspx");
            Assert.Equal(HttpStatusCode.OK, site.Get("/Main/Index.aspx").StatusCode);
            Assert.Equal("/Main/Login.aspx", Site.Location(site.Get("/Main/Logout.aspx")));
            Assert.Equal("/Main/Logout.aspx", Site.Location(site.Get("/Main/Index.aspx")));
        }

        [Fact]
        public void TheLanguageSwitchSetsTheLanguageCookie()
        {
            Site site = new Site();
            site.Get("/Ajax/Base/SetLanguage.ashx?l=2");
            Assert.Equal("zh-hk", site.Cookies.GetCookies(new System.Uri(Site.Root))["WA_Language"].Value);
            site.Get("/Ajax/Base/SetLanguage.ashx?l=2");
            Assert.Equal("zh-cn", site.Cookies.GetCookies(new System.Uri(Site.Root))["WA_Language"].Value);
        }

        [Fact]
        public void TheDashboardShowsTheSubscriptionPrompts()
        {
            Site site = new Site();
            site.Get("/Main/ValuedTrip.aspx");
            string page = site.GetText("/Main/Index.aspx");
            Assert.Contains("Enjoy additional users", page);
            Assert.Contains("Demo Trading Company", page);
        }

        [Fact]
        public void TheNoticePagesExplainAndLinkHome()
        {
            Site site = new Site();
            site.Get("/Main/ValuedTrip.aspx");
            Assert.Contains("Please subscribe to the Functions Zone", site.GetText("/Main/SubscribeReport.aspx?type=Functions+Zone"));
            Assert.Contains("Please subscribe to the Reports Zone", site.GetText("/Main/SubscribeReport.aspx"));
            Assert.Contains("href=\"/Main/Index.aspx\"", site.GetText("/Main/NoAccessRight.aspx"));
            Assert.Equal(HttpStatusCode.OK, site.Get("/Main/Error.aspx").StatusCode);
        }
    }
}
