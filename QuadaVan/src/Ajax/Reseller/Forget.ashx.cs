/*
 * Handles a password reminder request: it looks up a reseller account by the submitted email,
 * mails that account's stored password as an HTML message through an SMTP server on the local
 * machine, and replies with JSON. ProcessRequest writes whatever DoForget returns as plain text,
 * and DoForget builds the message body through GetMailHTML. An unknown email yields an error JSON
 * pointing at the txtUser field. Success yields a one-item list whose "url" entry leads to the
 * ForgetPW page and carries the request's tagCode.
 */
using System.Web;
using Zero.Core.Infrastructure;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using System.Web.Services;
using System.Configuration;
using System.Net.Mail;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace QuadaVan.Ajax.Reseller
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Forget : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            context.Response.Write(DoForget(context));
        }

        /// <summary>
        /// Returns a JSON string in both outcomes, and the account used is the first one whose
        /// FEmail equals the txtUser value.
        /// </summary>
        public string DoForget(HttpContext context)
        {
            string user = "";
            string tagCode = RequestHelper.GetString("tagCode", "");
            user = RequestHelper.GetString("txtUser", "");
            Entities entity = new Entities();
            var accountbook = entity.TAccountBookReseller.FirstOrDefault(a => a.FEmail == user);
            if (accountbook == null)
                return Json.Get(JsonHelper.GetErrorJson(Resources.WebText.InvalidEmailPW, "txtUser"));

            // Send runs before the reply is built, so an SMTP failure throws out of ProcessRequest
            // and the client never receives the url entry.
            SmtpClient mailClient = new SmtpClient();
            mailClient.Host = "127.0.0.1";
            MailMessage message = new MailMessage();
            List<MessageJson> jsons = new List<MessageJson>();
            MessageJson messageJson = new MessageJson();
            message.From = new MailAddress("noreply@dravinex.com",Resources.ControlText.DraviNex);
            message.To.Add(new MailAddress(accountbook.FEmail));
            message.Subject = Resources.WebText.GetPWSubj;
            // The message shows the submitted user text together with the password read from the
            // matched account.
            message.Body = GetMailHTML(user, accountbook.FPassword);
            message.IsBodyHtml = true;
            mailClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            mailClient.Send(message);

            jsons.Clear();
            messageJson = new MessageJson();
            messageJson.Key = "url";
            messageJson.Value = ConfigurationManager.AppSettings["WebSiteIP"].ToString() + "/Reseller/ForgetPW.aspx?Tag=" + tagCode;
            messageJson.ControlName = "";
            jsons.Add(messageJson);
            return Json.Get(jsons);
        }

        /// <summary>
        /// Builds a complete XHTML page as one string, and the stylesheet links are absolute,
        /// prefixed with WebSiteIP, because a mail client has no base address to resolve relative
        /// paths against.
        /// </summary>
        private string GetMailHTML(string userno, string password)
        {
            string WebSiteIP = ConfigurationManager.AppSettings["WebSiteIP"].ToString();
            StringBuilder mail = new StringBuilder();

            mail.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            mail.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
            mail.Append("<head ><title>Register</title>");
            mail.Append("<meta content=\"IE=EmulateIE7\" http-equiv=\"X-UA-Compatible\">");
            mail.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/cupertino/jquery-ui-1.8rc3.custom.css\">", WebSiteIP);
            mail.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/ui.jqgrid.css\">", WebSiteIP);
            mail.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/zero.css\">", WebSiteIP);

            mail.Append("<style type=\"text/css\">");
            mail.Append(".titleClass");
            mail.Append("{color: #000066;font-size: 25px;font-weight: bolder;padding-top: 10px;padding-left: 10px;}");
            mail.Append(".titleSpace");
            mail.Append("{padding-top: 40px;}");
            mail.Append("h2");
            mail.Append("{background: #87CEFA;color: white;font-size: 18px;height:25px;padding:0 0 0 10px;}");
            mail.Append(".divC");
            mail.Append("{padding-left:20px;padding-top:30px;}");
            mail.Append(".fontKey");
            mail.Append("{color: red;font-size: 18px;}");
            mail.Append("body");
            // The localized font family is inserted both here and in the body's inline style, so
            // the resource value has to be valid CSS in both places.
            mail.Append("{margin: 0;font-family: " + Resources.CFText.FontFamily + " ;color: #666666;font-size: 12px;}");
            mail.Append("</style>");
            mail.Append("</head>");

            mail.AppendFormat("<body style=\"margin: 0px; font-family: {0}; font-size: 13px\">", Resources.CFText.FontFamily);
            mail.Append("<div>");
            mail.Append("<div id=\"tabs\" class=\"ui-tabs ui-widget ui-widget-content ui-corner-all\" >");
            mail.Append("<h2>" + Resources.InventoryText.GetPasswordTitle + "</h2>");
            mail.Append("<div style=\"height: 490px\" id=\"tabs-1\" class=\"ui-tabs-panel ui-widget-content ui-corner-bottom\">");
            mail.Append("<div >&nbsp;<br>" + Resources.InventoryText.ThxInterestWA + "</div>");
            mail.Append("<div >&nbsp;<br>" + Resources.InventoryText.NameAndPWDListed + " :</div>");
            // Localized label text is joined into the format string itself, so a brace in that
            // resource would be read as a format item; only userno fills {0}.
            mail.AppendFormat(
            "<div >" + Resources.InventoryText.Email + " :<font class=\"fontKey\">{0}</font></div>", userno);
            // Same pattern as above: {0} takes the password, while the change-tip resource is
            // concatenated around it.
            mail.AppendFormat(
            "<div >" + Resources.InventoryText.AssignedPassword + " : <font class=\"fontKey\">{0}</font> (" + Resources.InventoryText.PasswordChangeTipsRS + ")</div>", password);
            mail.Append("<div >&nbsp;<br>" + Resources.InventoryText.ThxAgainWA + "</div>");
            mail.Append("<div >&nbsp;<br>" + Resources.InventoryText.Cheers + ",</div>");
            mail.Append("<div >DraviNex.com</div>");

            mail.Append("</body>");
            mail.Append("</html>");

            return mail.ToString();
        }

        /// <summary>
        /// Returning false makes ASP.NET create a fresh handler for each request instead of pooling
        /// this instance.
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
