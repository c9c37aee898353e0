/*
 * Handles a payment notification: it posts the raw request body back to a configured validation
 * URL and acts only on the reply. When the reply is "VERIFIED" and the payment status is
 * "Completed", it loads the purchase record named in the notification and gives it a new random
 * serial number. It then looks up an optional CPA or reseller firm for the record's CPA code and
 * emails an HTML confirmation in the language the notification asked for. GetSerialNumber builds
 * the code from NextRandom, and GetMailHTML builds the email body from resource strings.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Unity;
using Zero.WebHelper;
using Zero.Core.Services;
using System.Web.Services;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using Zero.Core.Infrastructure;

namespace QuadaVan.Ajax.Paypal
{
    /// <summary>
    /// Plain HTTP handler. IsReusable returns false, so the runtime does not share an instance
    /// across requests.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class PurchaseSoft : IHttpHandler
    {
        /// <summary>
        /// Runs top to bottom for each notification. The only output is "bb" on an INVALID reply;
        /// every other path leaves the response body empty.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            // Both services come from the shared container and are resolved by their concrete
            // types, then used through their interfaces.
            Zero.Core.Services.IPurchaseInforService purchaseService = Helper.getContainer().Resolve<Zero.Core.Services.PurchaseInforService>();
            Zero.WebHelper.ICommonInformation common = Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();

            // The language code travels in option_selection2 and falls back to "en-gb". An unknown
            // culture name makes the CultureInfo constructor throw before any validation happens.
            var lang = RequestHelper.GetString("option_selection2","en-gb");
            // Setting both cultures makes the Resources strings and the date formatting in the
            // email follow the buyer's language.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lang);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);
            context.Response.ContentType = "text/plain";            

            // The validation endpoint comes from configuration, so test and live endpoints can be
            // switched without code changes.
            string paypalurl = ConfigerHelper.GetString("PaypalURL");

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(paypalurl);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            // The body is read as raw bytes so it can be echoed back unchanged. The validation
            // protocol expects the original fields in their original order, followed by the cmd
            // parameter.
            byte[] param = context.Request.BinaryRead(context.Request.ContentLength);
            string strRequest = Encoding.ASCII.GetString(param);
            strRequest += "&cmd=_notify-validate";
            // The character count can stand in for the byte count because the writer below uses
            // ASCII, one byte per character.
            req.ContentLength = strRequest.Length;

            // Closing the writer finishes the request body, and this must happen before
            // GetResponse is called.
            StreamWriter stOut = new StreamWriter(req.GetRequestStream(), Encoding.ASCII);
            stOut.Write(strRequest);
            stOut.Close();

            StreamReader stIn = new StreamReader(req.GetResponse().GetResponseStream());
            string strResponse = stIn.ReadToEnd();
            stIn.Close();

            // Only the exact strings "VERIFIED" and "INVALID" are recognised. Any other reply is
            // ignored without output.
            if (strResponse == "VERIFIED")
            {
                // The purchase id comes from option_selection1, defaulting to 0 when it is absent
                // or unparsable.
                long purchaseId = RequestHelper.GetLong("option_selection1", 0);
                string payState = RequestHelper.GetString("payment_status", "");
                string cpano = "";
                string cpaname = "";
                string rsname = "";
                // Notifications with any other payment status, such as pending or refunded, do
                // nothing once verified.
                if (payState == "Completed")
                {
                    var model = purchaseService.Get(purchaseId);
                    int id = 0;
                    if (model != null)
                    {
                        // A fresh serial is generated and saved on every Completed notification
                        // for this purchase, so a repeated notification replaces the earlier code.
                        model.SerialNumber = GetSerialNumber();
                        purchaseService.Save(model);
                        // id carries the purchased user count into the email, not the record's id.
                        id = model.UserCount;

                        // An empty CPA code skips the lookup. The same code is then tried against
                        // the CPA table first and the reseller table second.
                        if (model.CPANo != "")
                        {
                            Zero.DatabaseProvider.Entities ent = new Zero.DatabaseProvider.Entities();
                            var cpaquery = ent.TAccountBookCPA.FirstOrDefault(c => c.FNO == model.CPANo);
                            var rsquery = ent.TAccountBookReseller.FirstOrDefault(c => c.FNO == model.CPANo);
                            // When both tables match, the CPA wins: only cpaname is filled and
                            // rsname stays empty, which decides which block GetMailHTML prints.
                            if (cpaquery != null)
                            {
                                cpano = model.CPANo;
                                cpaname = cpaquery.FName;
                            }
                            else if (rsquery != null)
                            {
                                cpano = model.CPANo;
                                rsname = rsquery.FName;
                            }
                        }
                    }
                    // A missing purchase ends the request here with no email and no response text.
                    if (model == null)
                    {
                        return;
                    }

                    // Mail goes through an SMTP server on the local machine.
                    System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                    smtp.Host = "127.0.0.1";
                    System.Net.Mail.MailMessage mm = new System.Net.Mail.MailMessage();
                    mm.From = new System.Net.Mail.MailAddress("noreply@mail.example", Resources.ControlText.DraviNex);
                    // The buyer receives the mail directly, and the fixed sales and info addresses
                    // get blind copies.
                    mm.To.Add(new System.Net.Mail.MailAddress(model.Email, model.ContactPerson));
                    mm.Bcc.Add("sales.one@mail.example");
                    mm.Bcc.Add("sales.two@mail.example");
                    mm.Bcc.Add("info@mail.example");
                    mm.Subject = Resources.InventoryText.EmailTitlePurchaseConfirmation;
                    // The serial number passed here is the one just saved, so the code in the
                    // email matches the stored one.
                    mm.Body = GetMailHTML(model.SerialNumber, id, model.Cur, model.Amount, cpano, cpaname, model.Edition, rsname);
                    mm.IsBodyHtml = true;
                    smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                    smtp.Send(mm);                    
                }

            }
            else if (strResponse == "INVALID")
            {
                // "bb" is written only for an INVALID verification.
                context.Response.Write("bb");
            }
            else { }
        }

        /// <summary>
        /// Builds five groups of five digits joined by hyphens, 29 characters in all. One group
        /// comes before the loop and four come from the loop, which runs for i = 4 down to 1.
        /// </summary>
        private string GetSerialNumber()
        {
            string sn = "";
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                // "D6" pads to at least six digits. For example, 42 becomes "000042" and
                // 1234567890 stays ten digits long.
                string num = NextRandom(random).ToString("D6");

                // Takes five characters starting six from the end, which drops the last digit.
                // "000042" gives "00004", and "1234567890" gives "56789".
                sn = num.Substring(num.Length - 6, 5);
                for (int i = 4; i > 0; i--)
                {
                    string part = NextRandom(random).ToString("D6");
                    sn = sn + "-" + part.Substring(part.Length - 6, 5);
                }
            }
            return sn;
        }

        /// <summary>
        /// Draws four bytes from the cryptographic generator and turns them into an int.
        /// </summary>
        private static int NextRandom(RandomNumberGenerator random)
        {
            byte[] bytes = new byte[4];
            random.GetBytes(bytes);
            // Masking with int.MaxValue clears the sign bit, so the result lies between 0 and
            // int.MaxValue. For example, four 0xFF bytes read as -1 and come out as 2147483647.
            return BitConverter.ToInt32(bytes, 0) & int.MaxValue;
        }

        /// <summary>
        /// Builds the confirmation HTML. Stylesheet links are rooted at the WebSiteIP setting, and
        /// all labels come from resource strings in the current UI culture.
        /// </summary>
        private string GetMailHTML(string SN, int usercount, string curr, decimal amount, string cpano, string cpaname, string edition, string rsname)
        {

            // If the WebSiteIP app setting is absent, the indexer returns null and ToString
            // throws.
            string siteIp = System.Configuration.ConfigurationManager.AppSettings["WebSiteIP"].ToString();
            
            StringBuilder sb = new StringBuilder();

            sb.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            sb.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
            sb.Append("<head ><title>Register</title>");
            sb.Append("<meta content=\"IE=EmulateIE7\" http-equiv=\"X-UA-Compatible\">");
            sb.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/cupertino/jquery-ui-1.8rc3.custom.css\">", siteIp);
            sb.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/ui.jqgrid.css\">", siteIp);
            sb.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/zero.css\">", siteIp);
            sb.Append("<style type=\"text/css\">");
            sb.Append(".titleClass");
            sb.Append("{color: #000066;font-size: 25px;font-weight: bolder;padding-top: 10px;padding-left: 10px;}");
            sb.Append(".titleSpace");
            sb.Append("{padding-top: 40px;}");
            sb.Append("h2");
            sb.Append("{background: #87CEFA;color: white;font-size: 18px;height:25px;padding:0 0 0 10px;}");
            sb.Append(".divC");
            sb.Append("{padding-left:20px;padding-top:30px;}");
            sb.Append(".fontKey");
            sb.Append("{color: red;font-size: 18px;}");
            sb.Append("body");
            // The font family comes from a resource, so it can differ by language.
            sb.Append("{margin: 0;font-family: " + Resources.CFText.FontFamily + " ;color: #666666;font-size: 14px;}");
            sb.Append("</style>");
            sb.Append("</head>");
            sb.AppendFormat("<body style=\"margin: 0px; font-family: {0}; font-size: 14px\">", Resources.CFText.FontFamily);
            sb.Append("<div>");
            sb.Append("<div style='color:blue;font-size: 16px'><br/>" + Resources.InventoryText.EmailTitlePurchaseConfirmation + "</div>");
            sb.Append("<div ><br/><br/>" + Resources.InventoryText.ThxPurchaseWA + "</div>");
            sb.Append("<div ><br/>" + Resources.InventoryText.YouHavePurchasedItem + " :</div>");
            sb.AppendFormat("<div ><br/>" + Resources.InventoryText.DateOfPurchase + ": {0}</div>", DateTime.Now.ToShortDateString());
            // The CPA block needs both the code and the firm name. The reseller block is shown
            // only when no CPA name was found, matching the lookup order in ProcessRequest.
            if (cpano != "" && cpaname != "")
            {
                sb.AppendFormat("<div ><br/>" + Resources.InventoryText.CPACode + ": {0}</div>", cpano);
                sb.AppendFormat("<div ><br/>" + Resources.InventoryText.CPAFirmName + ": {0}</div>", cpaname);
            }
            else if (cpano != "" && rsname != "")
            {
                sb.AppendFormat("<div ><br/>" + Resources.InventoryText.ResellerCode + ": {0}</div>", cpano);
                sb.AppendFormat("<div ><br/>" + Resources.InventoryText.ResellerFirmName + ": {0}</div>", rsname);
            }
            // "S" and "P" map to the Standard and Professional labels. Any other edition leaves
            // the label empty in the details cell.
            string editionstring = "";
            if (edition == "S")
            {
                editionstring = Resources.WebText.Standard;
            }
            else if (edition == "P")
            {
                editionstring = Resources.WebText.Professional;
            }

            sb.Append("<table border='1' cellpadding='5' cellspacing='0'>");
            sb.Append("<tr style='background-color: #deedf7; color: #224499;'><td align='center'>" + Resources.InventoryText.Type + "</td><td align='center'>" + Resources.InventoryText.Details + "</td><td align='center'>" + Resources.InventoryText.PaidDate + "</td><td align='center'>" + Resources.WebText.Currency + "</td><td align='center'>" + Resources.InventoryText.Cost + "</td></tr>");
            // The placeholders fill the paid date, currency and cost columns. The details cell is
            // formatted separately from the edition label and the user count.
            sb.AppendFormat("<tr><td align='center'>" + Resources.WebText.SoftwareText + "</td><td align='center'>" + string.Format(Resources.InventoryText.AccountingSoftUser, editionstring, usercount) + "</td><td align='center'>{0}</td><td align='center'>{3}</td><td align='right'>{2}</td></tr>", Helper.FormatDate(DateTime.Now), usercount, Common.FormatAmountReport(amount), curr);
            // The total row repeats the single item's amount, since each purchase has only one
            // line.
            sb.AppendFormat("<tr ><td colspan='3'>&nbsp;</td><td align='center'>{1}</td><td align='right'>{0}</td></tr>", Common.FormatAmountReport(amount), curr);
            sb.Append("</table>");

            sb.Append("<div ><br/>" + Resources.InventoryText.EmailRegisterTips + " </div>");
            // The serial number shown to the buyer is the register code they will enter.
            sb.AppendFormat("<div style='color:blue;'><br/>" + Resources.InventoryText.RegisterCode + " : <font size='15px'>{0}</font></div>", SN);
            sb.Append("<div ><br/><br/>" + Resources.InventoryText.HowToRegister + "</div>");
            sb.Append("<div ><br/>" + Resources.InventoryText.Either + "</div>");
            sb.Append("<div ><br/>* " + Resources.InventoryText.EmailRegister1 + "</div>");
            sb.Append("<div ><br/>" + Resources.InventoryText.or + "</div>");
            sb.Append("<div ><br/>* " + Resources.InventoryText.EmailRegister2 + "</div>");
            sb.Append("<div ><br/><br/>" + Resources.InventoryText.EmailHaveEnquires + "</div>");
            sb.Append("<div ><br/>" + Resources.InventoryText.EmailPleaseEnjoyWA + "</div>");
            sb.Append("<div ><br/>" + Resources.InventoryText.Cheers + ",</div>");
            sb.Append("<div >" + Resources.WebText.WACom + "</div>"); 
            sb.Append("</div></div></div>");
            sb.Append("</body>");
            sb.Append("</html>");
            return sb.ToString();
        }
        /// <summary>
        /// Returning false makes the runtime create a new handler for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
