using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace QuadaVan.Tests
{
    // The CPA and reseller portals and the public pages, driven over HTTP on the running site.
    public class PortalTests
    {
        // registers a CPA firm ("CPA") or a reseller ("Reseller") and follows the mailed link; returns the mailed password
        private static string RegisterAndConfirm(Site site, string portal, string email, string home)
        {
            Assert.Contains("\"Success\"", site.Post("/Ajax/" + portal + "/Regist.ashx", "txtEmail", email, "txtCompanyNO", "Firm of " + email));
            string mail = Site.Mail(email);
            Assert.Equal(home, Site.Location(site.Get(WebUtility.HtmlDecode(Regex.Match(mail, @"http://127\.0\.0\.1:8080(/Ajax/" + portal + @"/Regist\.ashx\?[^""<]+)").Groups[1].Value))));
            return Regex.Match(mail, @"code=(\d{6})").Groups[1].Value;
        }

        // a referred purchase made with the order form; a paid one gets its serial through PayPal's verified IPN (the test marks it paid)
        private static void Purchase(string name, string no, int isCPA, bool paid)
        {
            Site buyer = new Site();
            string answer = buyer.Post("/Ajax/Soft/SavePurchase.ashx", "txtName", name, "txtAddr", "1 Road", "txtConPer", "Lee", "txtConNO", "555", "txtEmail", Site.NewEmail(),
                "ddlCountry", "United States", "userCount", "5", "txtAmount", "100", "IsCPA", isCPA.ToString(), "Edition", "P", "ddlCurrency", "USD", "CPANO", no);
            if (paid)
            {
                var ipn = new Dictionary<string, string> { { "option_selection1", Regex.Match(answer, @"""value"":(\d+)").Groups[1].Value }, { "option_selection2", "en-gb" },
                    { "payment_status", "Completed" }, { "txn_id", System.Guid.NewGuid().ToString() } };
                Assert.Equal("COMPLETED", new HttpClient().PostAsync("http://127.0.0.1:8082/complete", new FormUrlEncodedContent(ipn)).Result.Content.ReadAsStringAsync().Result);
                buyer.Post("/Ajax/Paypal/PurchaseSoft.ashx", ipn.SelectMany(field => new[] { field.Key, field.Value }).ToArray());
            }
        }

        [Fact]
        public void CpaSignsUpConfirmsSignsInAndOut()
        {
            string email = Site.NewEmail();
            Site site = new Site();
            Assert.Contains("\"Success\"", site.Post("/Ajax/CPA/Regist.ashx", "txtEmail", email, "txtCompanyNO", "Firm of " + email));
            string password = Regex.Match(Site.Mail(email), @"code=(\d{6})").Groups[1].Value;
            Assert.Contains("\"Error\"", site.Post("/Ajax/CPA/Login.ashx", "txtEmail", email, "txtPassword", password));
            Assert.Contains("already registered", site.Post("/Ajax/CPA/Regist.ashx", "txtEmail", email, "txtCompanyNO", "Again"));

            Assert.Equal("/CPA/Infor.aspx", Site.Location(site.Get("/Ajax/CPA/Regist.ashx?email=" + WebUtility.UrlEncode(email) + "&code=" + password)));
            Assert.Contains("Firm of " + email, site.GetText("/CPA/Infor.aspx"));
            Assert.Equal("/Main/cpa.aspx", Site.Location(site.Get("/Main/LogoutCPA.aspx")));
            Assert.Equal("/Main/cpa.aspx", Site.Location(site.Get("/CPA/PO.aspx")));

            Assert.Contains("\"Error\"", site.Post("/Ajax/CPA/Login.ashx", "txtEmail", email, "txtPassword", "x" + password));
            Assert.Contains("/CPA/PO.aspx", site.Post("/Ajax/CPA/Login.ashx", "txtEmail", email, "txtPassword", password));
            Assert.Contains("purchases", site.GetText("/CPA/RCS.aspx"));
            string no = (string)Site.Scalar("select FNO from TAccountBookCPA where FEmail = @p0", email);
            Assert.Contains("Firm of " + email, new Site().GetText("/Main/google.aspx?CPA=" + no));
        }

        [Fact]
        public void ForgottenPasswordsAreMailed()
        {
            string cpa = Site.NewEmail();
            string reseller = Site.NewEmail();
            Site site = new Site();
            string cpaPassword = RegisterAndConfirm(site, "CPA", cpa, "/CPA/Infor.aspx");
            string resellerPassword = RegisterAndConfirm(site, "Reseller", reseller, "/Reseller/Index.aspx");

            Assert.Contains("/Main/ForgetPW.aspx", site.Post("/Ajax/CPA/Forget.ashx", "txtUser", cpa));
            Assert.Contains(cpaPassword + "</font>", Site.Mail(cpa));
            Assert.Contains("/Reseller/ForgetPW.aspx?Tag=", site.Post("/Ajax/Reseller/Forget.ashx", "txtUser", reseller));
            Assert.Contains(resellerPassword + "</font>", Site.Mail(reseller));
            Assert.Contains("Reseller sign-in", site.GetText("/Reseller/ForgetPW.aspx?Tag="));
        }

        [Fact]
        public void ProfilesChangeThePasswordOnlyWithTheOldOneAndTheSameRetyped()
        {
            foreach (string portal in new[] { "CPA", "Reseller" })
            {
                string email = Site.NewEmail();
                Site site = new Site();
                string password = RegisterAndConfirm(site, portal, email, portal == "CPA" ? "/CPA/Infor.aspx" : "/Reseller/Index.aspx");
                string[] profile = { "txtCompanyNO", "Renamed", "txtContactPerson", "Kim", "txtEmail", email, "cheCPAFirm", "n", "ddlFlag", "Canada" };

                Assert.Contains("old password", site.Post("/Ajax/" + portal + "/SaveInfor.ashx", Fields(profile, "x" + password, "654321", "654321")));
                Assert.Contains("retyped password", site.Post("/Ajax/" + portal + "/SaveInfor.ashx", Fields(profile, password, "654321", "654320")));
                Assert.Contains("\"Success\"", site.Post("/Ajax/" + portal + "/SaveInfor.ashx", Fields(profile, password, "654321", "654321")));
                Assert.Contains("Renamed", site.GetText("/" + portal + "/Infor.aspx"));

                Site again = new Site();
                Assert.Contains("\"Error\"", again.Post("/Ajax/" + portal + "/Login.ashx", "txtEmail", email, "txtPassword", password));
                Assert.Contains("\"url\"", again.Post("/Ajax/" + portal + "/Login.ashx", "txtEmail", email, "txtPassword", "654321"));
            }
        }

        private static string[] Fields(string[] profile, string oldPassword, string newPassword, string retyped)
        {
            string[] fields = new string[profile.Length + 6];
            profile.CopyTo(fields, 0);
            new[] { "txtOldPassword", oldPassword, "txtNewPassword", newPassword, "txtConPassword", retyped }.CopyTo(fields, profile.Length);
            return fields;
        }

        [Fact]
        public void EachPortalListsOnlyItsOwnReferredPurchasesWithASerial()
        {
            Site cpa = new Site();
            Site reseller = new Site();
            string cpaEmail = Site.NewEmail();
            string resellerEmail = Site.NewEmail();
            RegisterAndConfirm(cpa, "CPA", cpaEmail, "/CPA/Infor.aspx");
            RegisterAndConfirm(reseller, "Reseller", resellerEmail, "/Reseller/Index.aspx");
            string cpaNo = (string)Site.Scalar("select FNO from TAccountBookCPA where FEmail = @p0", cpaEmail);
            string resellerNo = (string)Site.Scalar("select FNO from TAccountBookReseller where FEmail = @p0", resellerEmail);
            string tag = System.Guid.NewGuid().ToString("N");
            foreach (string no in new[] { cpaNo, resellerNo })
            {
                Purchase(no + " CPA " + tag, no, 0, true);
                Purchase(no + " reseller " + tag, no, 2, true);
                Purchase(no + " unpaid " + tag, no, no == cpaNo ? 0 : 2, false);
            }

            string list = cpa.GetText("/Ajax/CPA/GetPurchaseInfor.ashx");
            Assert.Contains("\"records\":1,", list);
            Assert.Contains("\"" + cpaNo + " CPA " + tag + "\",\"Professional\"", list);
            Assert.Contains("\"138.00\",\"(38.00)\",\"100.00\"", list);
            list = reseller.GetText("/Ajax/Reseller/GetPurchaseInforReseller.ashx");
            Assert.Contains("\"records\":1,", list);
            Assert.Contains("\"" + resellerNo + " reseller " + tag + "\"", list);
            Assert.Contains("\"100.00\",\"Delivered\"", list);
        }

        [Fact]
        public void TheResellerSignsUpInAndOut()
        {
            Site site = new Site();
            Assert.Equal("/Reseller/Alliance.aspx", Site.Location(site.Get("/Main/Reseller.aspx")));
            Assert.Equal("/Main/Reseller.aspx", Site.Location(site.Get("/Reseller/POStatus.aspx")));
            string email = Site.NewEmail();
            string password = RegisterAndConfirm(site, "Reseller", email, "/Reseller/Index.aspx");
            string no = (string)Site.Scalar("select FNO from TAccountBookReseller where FEmail = @p0", email);
            Assert.Contains(no, site.GetText("/Reseller/Index.aspx"));
            Assert.Contains(no, site.GetText("/Main/Reseller.aspx"));

            Assert.Equal("/Main/Reseller.aspx", Site.Location(site.Get("/Main/LogoutReseller.aspx")));
            Assert.Equal("/Main/Reseller.aspx", Site.Location(site.Get("/Reseller/Index.aspx")));
            Assert.Contains("\"Error\"", site.Post("/Ajax/Reseller/Login.ashx", "txtEmail", email, "txtPassword", "x" + password));
            Assert.Contains("/Reseller/Index.aspx", site.Post("/Ajax/Reseller/Login.ashx", "txtEmail", email, "txtPassword", password));
            Assert.Contains("purchases", site.GetText("/Reseller/RCS.aspx"));
        }

        [Fact]
        public void TheEntryRoutesToTheSignInPageWhichLinksThePublicPages()
        {
            Site site = new Site();
            Assert.Equal("/Main/Login.aspx", Site.Location(site.Get("/")));
            string login = site.GetText("/Main/Login.aspx");
            foreach (string page in new[] { "/Main/Contact.aspx", "/Main/newsupdate.aspx", "/Main/Order.aspx", "/Base/Donation.aspx", "/Main/CPARegist.aspx",
                "/Main/cpa_alliance.aspx", "/Main/cpa.aspx", "/Reseller/Alliance.aspx", "/Reseller/Regist.aspx", "/Base/Login.aspx" })
            {
                Assert.Contains("href=\"" + page + "\"", login);
                Assert.Contains("</h2>", site.GetText(page));
            }
        }

        [Fact]
        public void TheEnquiryIsMailed()
        {
            Site site = new Site();
            string page = site.GetText("/Base/Login.aspx");
            string tag = System.Guid.NewGuid().ToString("N");
            string answer = site.Post("/Base/Login.aspx", "__VIEWSTATE", Hidden(page, "__VIEWSTATE"), "__EVENTVALIDATION", Hidden(page, "__EVENTVALIDATION"),
                "ddlsubject", "Sales", "txtName", "Ann", "txtEmail", "ann@example.com", "txtContent", "Price? " + tag, "btnOK", "OK");
            Assert.Contains("received your enquiry", answer);
            string mail = Site.Mail("\"Admin\" <admin@dravinex.example>");
            Assert.Contains("Subject: Enquiry: Sales", mail);
            Assert.Contains(tag, mail);
        }

        private static string Hidden(string page, string name)
        {
            return WebUtility.HtmlDecode(Regex.Match(page, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
        }
    }
}
