/*
 * Completes a purchase when the request carries a code that matches the configured "CPAPassword"
 * value. It finds the purchase record with the given email and order number, gives it a new random
 * register code, saves it, and then emails an HTML confirmation through a local SMTP server. The
 * order matters: GetSerialNumber runs and the change is saved before GetMailHTML is called,
 * because the mail body reads FSerialNumber from that same record. The result, or any exception's
 * message, is written to the response as plain text.
 */
using Resources;
using System;
using System.Configuration;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using System.Linq;

namespace QuadaVan.Soft
{
    public partial class CompletePurchase : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Each missing query value defaults to an empty string, so an absent code fails
                // the comparison below unless the configured value is also empty.
                string code = RequestHelper.GetString("code", "");
                string email = RequestHelper.GetString("email", "");
                string orderNo = RequestHelper.GetString("orderNo", "");

                if (code == ConfigerHelper.GetString("CPAPassword"))
                {
                    Entities entities = new Entities();
                    // The match needs both the email and the order number to be equal, and the
                    // first matching record is used.
                    TPurchaseInfor infor = entities.TPurchaseInfor
                        .FirstOrDefault(c => c.FEmail == email
                        && c.FOrderNo == orderNo);
                    // A new code replaces any earlier FSerialNumber, so calling this page again
                    // for the same order issues a different code and saves it.
                    infor.FSerialNumber = GetSerialNumber();
                    entities.SaveChanges();

                    SmtpClient smtpClient = new SmtpClient();

                    // Mail goes to an SMTP server on the local machine and is sent directly over
                    // the network.
                    smtpClient.Host = "127.0.0.1";

                    MailMessage msg = new MailMessage();
                    // The sender's display name comes from the ControlText resource, and two fixed
                    // mailboxes get blind copies of every confirmation.
                    msg.From = new MailAddress("noreply@ledger-shop.example", ControlText.DraviNex);
                    msg.To.Add(new MailAddress(infor.FEmail));
                    msg.Bcc.Add("sales@ledger-shop.example");
                    msg.Bcc.Add("accounts@ledger-shop.example");
                    msg.Subject = "DraviNex Accounting Software - Purchase Confirmation Email";
                    msg.Body = GetMailHTML(infor);
                    msg.IsBodyHtml = true;

                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                    smtpClient.Send(msg);

                    // This message is written only after Send returns without an exception.
                    Response.Write("The CPA Firm has been successfully activated!");

                }
                else
                {
                    Response.Write("The CPA Firm activation is NOT completed!<br/>");
                    Response.Write("Error Message:Invalid code !");
                }
            }
            catch (Exception ex)
            {
                // Any exception ends up here, whether it comes from the lookup, the save, building
                // the mail or sending it, and only its message is shown. A serial number saved
                // before the failure stays in the database.
                Response.Write("The CPA Firm activation is NOT completed!<br/>");
                Response.Write("Error Message:" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the confirmation as one XHTML string, and the stylesheet links use the WebSiteIP
        /// app setting as their base URL.
        /// </summary>
        private string GetMailHTML(TPurchaseInfor model)
        {
            string path = ConfigurationManager.AppSettings["WebSiteIP"].ToString();

            StringBuilder htmlSb = new StringBuilder();
            htmlSb.Append(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
            htmlSb.Append(@"<html xmlns=""http://www.w3.org/1999/xhtml"" >");
            htmlSb.Append(@"<head ><title>Register</title>");
            htmlSb.Append(@"<meta content=""IE=EmulateIE7"" http-equiv=""X-UA-Compatible"">");
            htmlSb.AppendFormat(@"<link rel=""stylesheet"" type=""text/css"" href=""{0}/Content/cupertino/jquery-ui-1.8rc3.custom.css"">", path);
            htmlSb.AppendFormat(@"<link rel=""stylesheet"" type=""text/css"" href=""{0}/Content/ui.jqgrid.css"">", path);
            htmlSb.AppendFormat(@"<link rel=""stylesheet"" type=""text/css"" href=""{0}/Content/zero.css"">", path);

            htmlSb.Append(@"<style type=""text/css"">");

            htmlSb.Append(@".titleClass");
            htmlSb.Append(@"{color: #000066;font-size: 25px;font-weight: bolder;padding-top: 10px;padding-left: 10px;}");
            htmlSb.Append(@".titleSpace");
            htmlSb.Append(@"{padding-top: 40px;}");
            htmlSb.Append(@"h2");
            htmlSb.Append(@"{background: #87CEFA;color: white;font-size: 18px;height:25px;padding:0 0 0 10px;}");
            htmlSb.Append(@".divC");
            htmlSb.Append(@"{padding-left:20px;padding-top:30px;}");
            htmlSb.Append(@".fontKey");
            htmlSb.Append(@"{color: red;font-size: 18px;}");
            htmlSb.Append(@"body");
            htmlSb.Append(@"{margin: 0;font-family: ""Times New Roman"";color: #666666;font-size: 14px;}");

            htmlSb.Append("</style>");
            htmlSb.Append(@"</head>");

            htmlSb.Append(@"<body style=""margin: 0px; font-family: Times New Roman; font-size: 14px"">");
            htmlSb.Append(@"<div>");
            htmlSb.Append("<div style='color:blue;font-size: 16px'><br/>Dravinex Accounting Software - Purchase Confirmation Email</div>");
            htmlSb.Append("<div ><br/><br/>Thank you for purchasing DraviNex Accounting Software !</div>");
            htmlSb.Append(@"<div ><br/>You have successfully purchased the following items :</div>");
            // The purchase date and the paid date are both the server's current time when the mail
            // is built, not a stored value.
            htmlSb.AppendFormat(@"<div ><br/>Date of Purchase: {0}</div>", Helper.FormatDate(DateTime.Now));

            // The CPA code and firm name lines appear only when FCPANo is not empty and a
            // TAccountBookCPA row with the same FNO exists. Otherwise both lines are left out.
            if (model.FCPANo != "")
            {
                Entities entities = new Entities();
                TAccountBookCPA cpaModel = entities.TAccountBookCPA
                    .FirstOrDefault(c => c.FNO == model.FCPANo);

                if (cpaModel != null)
                {
                    htmlSb.AppendFormat(@"<div ><br/>CPA Code: {0}</div>", model.FCPANo);
                    htmlSb.AppendFormat(@"<div ><br/>CPA Firm Name: {0}</div>", cpaModel.FName);
                }
            }

            htmlSb.Append("<table border='1' cellpadding='5' cellspacing='0'>");
            htmlSb.Append("<tr style='background-color: #deedf7; color: #224499;'><td align='center'>Type</td><td align='center'>Details</td><td align='center'>Paid Date</td><td align='center'>Cost (USD)</td></tr>");
            // Format slots are {0} for the date, {1} for the user count and {2} for the amount, so
            // an FUserCount of 3 reads "3-user Licence".
            htmlSb.AppendFormat("<tr><td align='center'>Software</td><td align='center'>Accounting Software – {1}-user Licence</td><td align='center'>{0}</td><td align='right'>{2}</td></tr>", Helper.FormatDate(DateTime.Now), model.FUserCount, Common.FormatAmountReport(model.FAmount));
            // The total row repeats the amount of the single licence row.
            htmlSb.AppendFormat(@"<tr ><td colspan='3'>&nbsp;</td><td align='right'>{0}</td></tr>", Common.FormatAmountReport(model.FAmount));
            htmlSb.Append("</table>");

            htmlSb.Append(@"<div ><br/>Please use  the Register Code shown below in registering the DraviNex Accounting Software. </div>");

            // This shows the code that Page_Load has just assigned and saved.
            htmlSb.AppendFormat(@"<div style='color:blue;'><br/>Register Code : <font size='15px'>{0}</font></div>", model.FSerialNumber);

            htmlSb.Append(@"<div ><br/><br/>How to register ?</div>");

            htmlSb.Append(@"<div ><br/>Either</div>");
            htmlSb.Append(@"<div ><br/>* After you access the trial version of the software, in the popup window of Time Remaining page, please click  on 'Register' button at the right-bottom corner to process registration.</div>");

            htmlSb.Append(@"<div ><br/>or</div>");
            htmlSb.Append(@"<div ><br/>* After login the accounts of the trial version, in every pages of the software, please click on 'Register' at the right-top corner to process registration.</div>");

            htmlSb.Append(@"<div ><br/><br/>Should you have any enquires as to the registration process, please freely contact us at  registration@ledger-shop.example. We must reply you as soon as possible for further assistance.</div>");

            htmlSb.Append(@"<div ><br/>Now please enjoy the DraviNex Accounting Software, thank you !</div>");

            htmlSb.Append(@"<div ><br/>Cheers,</div>");
            htmlSb.Append(@"<div >ledger-shop.example</div>");
            htmlSb.Append(@"</div></div></div>");
            htmlSb.Append(@"</body>");
            htmlSb.Append("</html>");

            return htmlSb.ToString();
        }

        /// <summary>
        /// Produces five five-digit groups joined by hyphens, such as
        /// "04821-99310-00057-12345-67890", which is 29 characters in all.
        /// </summary>
        private string GetSerialNumber()
        {
            string serialNumber = "";

            using (RandomNumberGenerator rd = RandomNumberGenerator.Create())
            {
                serialNumber = NextDigits(rd);
                // The first group is made before the loop, and the loop adds four more, from i = 4
                // down to 1.
                for (int i = 4; i > 0; i--)
                {
                    serialNumber += "-" + NextDigits(rd);
                }
            }

            return serialNumber;
        }

        private static string NextDigits(RandomNumberGenerator rd)
        {
            // Four random bytes are read as one unsigned 32-bit value.
            byte[] bytes = new byte[4];
            rd.GetBytes(bytes);
            // Taking the value modulo 100000 gives a number from 0 to 99999, for example
            // 4294967295 becomes 67295.
            int value = (int)(BitConverter.ToUInt32(bytes, 0) % 100000);
            // D5 pads with leading zeros so every group has five digits, and 57 becomes "00057".
            return value.ToString("D5");
        }
    }
}
