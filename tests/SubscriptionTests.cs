using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;

namespace QuadaVan.Tests
{
    // Subscriptions, the desktop edition's purchase, activation and downloads, over HTTP on the running site with the
    // PayPal and official-site stand-ins (stubs/OuterSites). A payment counts only after the test marks it on PayPal.
    public class SubscriptionTests
    {
        private static readonly HttpClient outside = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        private static Site Company(out long IDAB, out string email)
        {
            Site site = new Site();
            email = Site.NewEmail();
            site.SignUpAndConfirm(email);
            IDAB = (long)Site.Scalar("select FIDAB from TAccountBook where FEmail = @p0", email);
            return site;
        }

        private static string Day(DateTime date)
        {
            return date.ToString("dd/MM/yyyy");
        }

        // an order from the subscribe form; the PayPal cart address it leads to
        private static string Order(Site site, string fields)
        {
            HttpResponseMessage answer = site.Get("/Sub/SaveSubscribe.aspx?" + fields);
            Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
            return answer.Headers.Location.ToString();
        }

        // PayPal's IPN, posted to the site's handler as PayPal would; when paid, the test first marks it completed on PayPal
        private static void Ipn(Site site, string handler, bool paid, params string[] fields)
        {
            if (paid)
            {
                var values = new List<KeyValuePair<string, string>>();
                for (int i = 0; i < fields.Length; i += 2)
                {
                    values.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
                }
                Assert.Equal("COMPLETED", outside.PostAsync("http://127.0.0.1:8082/complete", new FormUrlEncodedContent(values)).Result.Content.ReadAsStringAsync().Result);
            }
            site.Post(handler, fields);
        }

        // an order of the desktop edition, paid; its serial number
        private static string BuySoftware(Site site, string email, out long id)
        {
            string answer = site.Post("/Ajax/Soft/SavePurchase.ashx", "txtName", "Buyer Ltd", "txtAddr", "1 Road", "txtConPer", "Kim", "txtConNO", "555",
                "txtEmail", email, "ddlCountry", "US", "userCount", "1", "txtAmount", "99", "IsCPA", "0", "Edition", "P", "ddlCurrency", "USD", "CPANO", "NONE");
            id = long.Parse(Regex.Match(answer, "\"state\":\"Success\",\"value\":(\\d+)").Groups[1].Value);
            Ipn(site, "/Ajax/Paypal/PurchaseSoft.ashx", true, "option_selection1", id.ToString(), "option_selection2", "en-gb", "payment_status", "Completed", "txn_id", Guid.NewGuid().ToString());
            return (string)Site.Scalar("select FSerialNumber from TPurchaseInfor where FIDCustomer = @p0", id);
        }

        [Fact]
        public void PricingByPeriodStartsAfterThePaidCover()
        {
            Site site = Company(out long IDAB, out string email);
            site.StartTrial();
            string cover = Day(DateTime.Today.AddMonths(3));
            foreach (var price in new[] { new[] { "1", "0.39", "0.90" }, new[] { "6", "0.29", "0.70" }, new[] { "12", "0.19", "0.50" } })
            {
                string bill = site.GetText("/Ajax/SubscribeHandle/GetBillNow.ashx?curName=USD&all=" + price[0] + "&UP=" + price[0] + "&txtUser=2");
                Assert.Contains("[\"" + price[1] + "\",0,\"Paid\",2147483647,\"\",\"" + Day(DateTime.Today) + "\",\"Full Package\",\"All Analysis Reports\",\"" + cover + "\"", bill);
                Assert.Contains("\"Reports Zone\",\"Sales Analysis Reports\",\"" + cover + "\"", bill);
                Assert.Contains("[\"" + price[2] + "\",2,\"Paid\",2147483647,\"\",\"" + Day(DateTime.Today) + "\",\"Multi-users Zone\",\"User (2 user(s))\",\"" + Day(DateTime.Today) + "\"", bill);
            }
            Assert.Contains("\"0.13\",0", site.GetText("/Ajax/SubscribeHandle/GetBillNow.ashx?curName=EUR&all=12"));
            Assert.Contains("/Ajax/SubscribeHandle/GetBillNow.ashx", site.GetText("/Sub/BillSummary.aspx"));
        }

        [Fact]
        public void SubscribingWritesAnUnpaidOrderAndOpensThePayPalCart()
        {
            Site site = Company(out long IDAB, out string email);
            string cart = Order(site, "all=1&ddlCurrency=EUR&UP=6&txtUser=2");

            Assert.StartsWith("http://127.0.0.1:8082/cgi-bin/webscr?cmd=_cart&upload=1&currency_code=EUR&business=", cart);
            Assert.Contains("&amount_1=2.71&item_name_2=Multi-Users Access Right - 2 Users (6-month)  &amount_2=5.88&", cart);
            Assert.Contains("&notify_url=http://127.0.0.1:8081/Ajax/Paypal/SetSubscribe.ashx&", cart);
            Assert.Contains("&custom=" + IDAB + ",1,", cart);
            Assert.Equal(2, (int)Site.Scalar("select count(*) from TSubscribe where FIDAB = @p0 and FNO = 1 and FIsPaid = 0", IDAB));

            string back = Regex.Match(cart, "&return=(http://[^&]+)").Groups[1].Value;
            Assert.Equal(Site.Root + "/main/index.aspx?SP=1", outside.GetAsync(back).Result.Headers.Location.ToString());
            Assert.Contains("Company of " + email, site.GetText("/main/index.aspx?SP=1"));
        }

        [Fact]
        public void AnOpenOrderIsPaidThroughTheCart()
        {
            Site site = Company(out long IDAB, out string email);
            Order(site, "RS=6&ddlCurrency=GBP");
            string cart = site.Get("/Sub/PayByNO.aspx?no=1").Headers.Location.ToString();

            Assert.StartsWith("http://127.0.0.1:8082/cgi-bin/webscr?cmd=_cart&upload=1&currency_code=GBP&", cart);
            Assert.Contains("&item_name_1=Reports Zone - Sales Analysis Reports (6-month)  &amount_1=5.28&item_name=DraviNex&amount=5.28&", cart);
            Assert.Contains("&option_selection2=1&custom=" + IDAB + ",1,", cart);
        }

        [Fact]
        public void OnlyAVerifiedIpnMarksTheOrderPaidAndMailsTheReceipt()
        {
            Site site = Company(out long IDAB, out string email);
            string custom = Regex.Match(Order(site, "ddlCurrency=USD&UP=6&txtUser=2"), "&custom=([0-9,]+)").Groups[1].Value;
            string[] ipn = { "custom", custom, "payment_status", "Completed", "txn_id", Guid.NewGuid().ToString(), "option_selection3", "en-gb" };

            Ipn(site, "/Ajax/Paypal/SetSubscribe.ashx", false, ipn);
            Assert.Equal(0, (int)Site.Scalar("select count(*) from TSubscribe where FIDAB = @p0 and FIsPaid = 1", IDAB));

            Ipn(site, "/Ajax/Paypal/SetSubscribe.ashx", true, ipn);
            Assert.Equal(1, (int)Site.Scalar("select count(*) from TSubscribe where FIDAB = @p0 and FIsPaid = 1 and FPayDate = @p1", IDAB, DateTime.Today));
            Assert.Contains("Thank you for subscribing", Site.Mail("\"Pat\" <" + email + ">"));

            // more users are priced from the end of the paid users' cover
            Assert.Contains("\"User (1 user(s))\",\"" + Day(DateTime.Today.AddMonths(6)) + "\"", site.GetText("/Ajax/SubscribeHandle/GetBillNow.ashx?UP=1&txtUser=1"));
        }

        [Fact]
        public void TheFreeTrialOpensTheReportZones()
        {
            Site site = Company(out long IDAB, out string email);
            Assert.False(new SubscribeRepository().HasReportRight(IDAB, SubscribeType.ReportSales, DateTime.Today));

            site.StartTrial();

            Assert.Equal(1, (int)Site.Scalar("select count(*) from TSubscribe where FIDAB = @p0 and FType = @p1 and FIsPaid = 1 and FAmount = 0 and FPeriod = 3", IDAB, SubscribeType.ReportAll));
            Assert.True(new SubscribeRepository().HasReportRight(IDAB, SubscribeType.ReportSales, DateTime.Today));
            string home = site.GetText("/Main/Index.aspx");
            Assert.Contains("Sales Analysis Reports: Time remaining:", home);
            Assert.DoesNotContain("Enjoy the premium reports", home);
        }

        [Fact]
        public void MyUsersAndBillsListAndExport()
        {
            Site site = Company(out long IDAB, out string email);
            string custom = Regex.Match(Order(site, "ddlCurrency=USD&UP=12&txtUser=3"), "&custom=([0-9,]+)").Groups[1].Value;
            Ipn(site, "/Ajax/Paypal/SetSubscribe.ashx", true, "custom", custom, "payment_status", "Completed", "txn_id", Guid.NewGuid().ToString());
            Order(site, "RF=1&ddlCurrency=USD");
            string range = "?from=" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "&to=" + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

            Assert.Contains("[\"0.50\",3,\"\",\"Paid\",1,\"\",\"" + Day(DateTime.Today) + "\",3,", site.GetText("/Ajax/SubscribeHandle/GetUser.ashx" + range));
            Assert.Contains("GetUser.ashx", site.GetText("/Sub/UserSummary.aspx"));
            HttpResponseMessage users = site.Get("/Sub/ExportUser.aspx" + range);
            Assert.Equal("AdditionalUsersSummary.csv", users.Content.Headers.ContentDisposition.FileName);
            Assert.Contains("Paid,1,", users.Content.ReadAsStringAsync().Result);
            HttpResponseMessage bills = site.Get("/Sub/ExportBill.aspx" + range);
            Assert.Equal("BillDetailsSummary.csv", bills.Content.Headers.ContentDisposition.FileName);
            string csv = bills.Content.ReadAsStringAsync().Result;
            Assert.Contains("Subscribe,2,," + Day(DateTime.Today) + ",Functions Zone,", csv);
            // each row has the header's 13 fields
            Assert.All(csv.Split('\n').Where(line => line.Contains(",")), line => Assert.Equal(13, line.Split(',').Length));
        }

        [Fact]
        public void SubscriptionsPaidTheSameDayCoverOneAfterTheOtherInTheirOrder()
        {
            Site site = Company(out long IDAB, out string email);
            string custom = Regex.Match(Order(site, "RS=6&ddlCurrency=USD"), "&custom=([0-9,]+)").Groups[1].Value;
            Ipn(site, "/Ajax/Paypal/SetSubscribe.ashx", true, "custom", custom, "payment_status", "Completed", "txn_id", Guid.NewGuid().ToString());
            site.StartTrial();

            string csv = site.GetText("/Sub/ExportBill.aspx?from=" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "&to=" + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
            string today = Day(DateTime.Today);
            Assert.Contains("Paid,1,," + today + ",Reports Zone,Sales Analysis Reports," + today + "," + today + ",6 month(s)," + Day(DateTime.Today.AddMonths(6).AddDays(-1)) + ",", csv);
            Assert.Contains("Trial,2,," + today + ",Reports Zone,Sales Analysis Reports,N/A," + today + ",14 days," + Day(DateTime.Today.AddMonths(6).AddMonths(3).AddDays(-1)) + ",", csv);
        }

        [Fact]
        public void TheOrderFormSavesThePurchaseAndSendsItToPayPal()
        {
            Site site = new Site();
            string answer = site.Post("/Ajax/Soft/SavePurchase.ashx", "txtName", "Buyer Ltd", "txtEmail", Site.NewEmail(), "userCount", "5", "txtAmount", "120",
                "Edition", "S", "ddlCurrency", "AUD", "CPANO", "NONE");
            long id = long.Parse(Regex.Match(answer, "\"state\":\"Success\",\"value\":(\\d+)").Groups[1].Value);
            Assert.Equal(1, (int)Site.Scalar("select count(*) from TPurchaseInfor where FIDCustomer = @p0 and FEdition = 'S' and FUserCount = 5 and FAmount = 120 and FCur = 'AUD' and FCPANo = '' and FSerialNumber = ''", id));

            string pay = site.GetText("/Soft/Paypal.aspx?id=" + id + "&Edition=S&userCount=5&txtAmount=120&ddlCurrency=AUD");
            Assert.Contains("action=\"http://127.0.0.1:8082/cgi-bin/webscr\"", pay);
            Assert.Contains("name=\"option_selection1\" value=\"" + id + "\"", pay);
            Assert.Contains("name=\"notify_url\" value=\"http://127.0.0.1:8081/Ajax/Paypal/PurchaseSoft.ashx\"", pay);
            Assert.Contains("SavePurchase.ashx", site.GetText("/Soft/Purchase_Software.aspx?Edition=S&user=5"));

            site.Post("/Ajax/Soft/SavePurchase.ashx", "txtName", "", "txtEmail", "nameless@example.com");
            Assert.Contains("Subject: PurchaseError", Site.Mail("\"Admin\" <admin@dravinex.example>"));
        }

        [Fact]
        public void OnlyAVerifiedPaymentIssuesAndMailsTheSerial()
        {
            Site site = new Site();
            string email = Site.NewEmail();
            string answer = site.Post("/Ajax/Soft/SavePurchase.ashx", "txtName", "Buyer Ltd", "txtEmail", email, "txtConPer", "Kim");
            string id = Regex.Match(answer, "\"value\":(\\d+)").Groups[1].Value;
            string[] ipn = { "option_selection1", id, "payment_status", "Completed", "txn_id", Guid.NewGuid().ToString() };

            Ipn(site, "/Ajax/Paypal/PurchaseSoft.ashx", false, ipn);
            Assert.Equal("", (string)Site.Scalar("select FSerialNumber from TPurchaseInfor where FIDCustomer = @p0", long.Parse(id)));

            Ipn(site, "/Ajax/Paypal/PurchaseSoft.ashx", true, ipn);
            string serial = (string)Site.Scalar("select FSerialNumber from TPurchaseInfor where FIDCustomer = @p0", long.Parse(id));
            Assert.Matches(@"^\d{5}(-\d{5}){4}$", serial);
            Assert.Contains(serial, Site.Mail("\"Kim\" <" + email + ">"));
        }

        [Fact]
        public void CompletePurchaseRefusesAWrongCode()
        {
            Site site = new Site();
            string email = Site.NewEmail();
            site.Post("/Ajax/Soft/SavePurchase.ashx", "txtName", "Buyer Ltd", "txtEmail", email);
            string orderNo = (string)Site.Scalar("select FOrderNo from TPurchaseInfor where FEmail = @p0", email);

            // the shared secret is set at the start and known to nobody, so even an empty code is wrong
            Assert.Contains("Invalid code", site.GetText("/Soft/CompletePurchase.aspx?code=&email=" + email + "&orderNo=" + orderNo));
            Assert.Equal("", (string)Site.Scalar("select FSerialNumber from TPurchaseInfor where FEmail = @p0", email));
        }

        [Fact]
        public void ThePurchaseSuccessPageNamesEditionAndUsers()
        {
            string page = new Site().GetText("/Soft/PurchaseSuccess.aspx?user=5&Edition=S");
            Assert.Contains("Standard edition for 5 user(s)", page);
            Assert.Contains("/Main/download.aspx?user=5&amp;Edition=S", page);
        }

        [Fact]
        public void ASerialActivatesOneMachineOfItsEdition()
        {
            Site site = new Site();
            string serial = BuySoftware(site, Site.NewEmail(), out long id);
            string[] parts = serial.Split('-');
            string activate = "/Ajax/Soft/SaveActivation.ashx?first=" + parts[0] + "&second=" + parts[1] + "&third=" + parts[2] + "&forth=" + parts[3] + "&fifth=" + parts[4] + "&userno=1";
            Assert.Matches("name=\"no\" value=\"[^\"]+\"", site.GetText("/Soft/NewActive.aspx"));

            Assert.Contains("does not match this edition", site.GetText(activate + "&no=M1&Edition=S"));
            Assert.Contains("\"Key\":\"Success\"", site.GetText(activate + "&no=M1&Edition=P"));
            Assert.Equal("M1", (string)Site.Scalar("select FMachineNO from TPurchaseInfor where FIDCustomer = @p0", id));
            Assert.Contains("has already been used", site.GetText(activate + "&no=M2&Edition=P"));
            Assert.Contains("has already been used", site.GetText("/Ajax/Soft/SaveActivation.ashx?first=1&second=2&third=3&forth=4&fifth=5&no=M1&userno=1&Edition=P"));
        }

        [Fact]
        public void EachDownloadLeadsToTheEditionsFile()
        {
            Site site = Company(out long IDAB, out string email);
            Assert.Contains("return download(5, 'p')", site.GetText("/Main/Download.aspx"));
            Site other = Company(out long otherIDAB, out string otherEmail);
            Assert.DoesNotContain("Register.aspx", other.Post("/Ajax/Main/Download.asmx", "IDAB", IDAB.ToString()));
            Assert.NotEqual(1, Convert.ToInt32(Site.Scalar("select FType from TAccountBook where FIDAB = @p0", IDAB)));
            Assert.Contains("\"Value\":\"/Main/Register.aspx?o=d\"", site.Post("/Ajax/Main/Download.asmx", "IDAB", IDAB.ToString()));
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("select FType from TAccountBook where FIDAB = @p0", IDAB)));

            Assert.Equal("/download/DraviNex_Professional_5Users.zip", Site.Location(site.Get("/Main/Register.aspx?o=d&IDAB=" + IDAB + "&user=5&ed=p")));
            Assert.Equal("/download/DraviNex_Professional_5Users.zip", Site.Location(site.Get("/Main/download.aspx?user=5&Edition=P")));
            Assert.Equal("/download/DraviNex_Standard_1User.zip", Site.Location(site.Get("/Main/download.aspx?user=1&Edition=S")));
            Assert.Contains("/Main/download.aspx?user=0", site.GetText("/Main/DownLoadInforPopUp.aspx"));
        }

        [Fact]
        public void TheUserManualOpensWhenOnlineElseSaysSo()
        {
            HttpResponseMessage answer = new Site().Get("/Soft/UserManual.aspx?Edition=S");
            // online: this machine has a default route off loopback (as the wininet stand-in reads it)
            if (Regex.IsMatch(System.IO.File.ReadAllText("/proc/net/route"), @"^(?!lo\s)\S+\s+00000000\s", RegexOptions.Multiline))
            {
                Assert.Equal("/WorldUpload/DraviNex_UserManual_Standard.pdf", Site.Location(answer));
            }
            else
            {
                Assert.Contains("Cannot connect to the Internet", answer.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
