/*
 * Handles a forgotten-password request by looking up the posted txtUser value against the FEmail
 * column of the CPA account table. If no account matches, it returns an error JSON aimed at the
 * txtUser control. If one does, it mails that account's FPassword value to its FEmail address and
 * returns a JSON message whose "url" key points to the site's ForgetPW page. ProcessRequest writes
 * whatever DoForget returns, and GetMailHTML builds the HTML mail body.
 */
using System.Net.Mail;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Text;
using Zero.DatabaseProvider;

namespace QuadaVan.Ajax.CPA
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Forget : IHttpHandler {


        /// <summary>
        /// The response is JSON text from Json.Get, but it is sent with a text/plain content type.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            context.Response.Write(DoForget(context));
        }

        public string DoForget(HttpContext context)
        {
            string user = "";
            string password = "";
            string email = "";
            // The posted value is compared with FEmail, so the user name in this form is an email
            // address.
            user = Zero.WebHelper.RequestHelper.GetString("txtUser", "");
            Entities _db = new Entities();
            // FirstOrDefault takes the first account when several share the address, and gives
            // null when none do.
            TAccountBookCPA _tCPA = _db.TAccountBookCPA.FirstOrDefault(a => a.FEmail == user);
            if (_tCPA == null)
            {
                // Returns before any mail is built, so an unknown address sends nothing; the error
                // names txtUser so the client can mark that field.
                return Zero.WebHelper.Json.Get(Zero.Core.Infrastructure.JsonHelper.GetErrorJson(Resources.WebText.InvalidEmailPW, "txtUser"));
            }

            // The parameterless constructor takes port and credentials from defaults or
            // configuration; only the host is set here, to the loopback relay.
            SmtpClient smtpClient = new SmtpClient();
            smtpClient.Host = "127.0.0.1";


            MailMessage mailMessage = new MailMessage();

            List<Zero.Core.Infrastructure.MessageJson> _ajaxJson = new List<Zero.Core.Infrastructure.MessageJson>();
            Zero.Core.Infrastructure.MessageJson _messageJson = new Zero.Core.Infrastructure.MessageJson();

            mailMessage.From = new MailAddress("noreply@dravinex.com", Resources.ControlText.DraviNex);
            // This is the stored FEmail, which equals the posted value because that is how the
            // account was found.
            mailMessage.To.Add(new MailAddress(_tCPA.FEmail));
            mailMessage.Subject = Resources.WebText.GetPWSubj;

            mailMessage.Body = GetMailHTML(user, _tCPA.FPassword);
            mailMessage.IsBodyHtml = true;

            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            // Send is synchronous, and nothing here catches its exceptions, so an SMTP failure
            // ends the request without the JSON reply below.
            smtpClient.Send(mailMessage);

            _ajaxJson.Clear();
            _messageJson = new Zero.Core.Infrastructure.MessageJson();
            _messageJson.Key = "url";
            // The WebSiteIP app setting must exist; if the indexer returns null, ToString throws.
            _messageJson.Value = ConfigurationSettings.AppSettings["WebSiteIP"].ToString() + "/Main/ForgetPW.aspx";
            _messageJson.ControlName = "";
            _ajaxJson.Add(_messageJson);
            return Zero.WebHelper.Json.Get(_ajaxJson);
        }

        private string GetMailHTML(string userno, string password)
        {
            // Stylesheet links are built as absolute addresses from WebSiteIP so they resolve when
            // the mail is opened outside the site.
            string webSite = ConfigurationSettings.AppSettings["WebSiteIP"].ToString();
            StringBuilder htmlsb = new StringBuilder();
            htmlsb.Append(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
            htmlsb.Append(@"<html xmlns=""http://www.w3.org/1999/xhtml"" >");
            htmlsb.Append(@"<head ><title>Register</title>");
            htmlsb.Append(@"<meta content=""IE=EmulateIE7"" http-equiv=""X-UA-Compatible"">");//兼容IE8
            htmlsb.AppendFormat(@"<link rel=""stylesheet"" type=""text/css"" href=""{0}/Content/cupertino/jquery-ui-1.8rc3.custom.css"">", webSite);//样式文件
            htmlsb.AppendFormat(@"<link rel=""stylesheet"" type=""text/css"" href=""{0}/Content/ui.jqgrid.css"">", webSite);
            htmlsb.AppendFormat(@"<link rel=""stylesheet"" type=""text/css"" href=""{0}/Content/zero.css"">", webSite);
            htmlsb.Append(@"<style type=""text/css"">");
            htmlsb.Append(@".titleClass");
            htmlsb.Append(@"{color: #000066;font-size: 25px;font-weight: bolder;padding-top: 10px;padding-left: 10px;}");
            htmlsb.Append(@".titleSpace");
            htmlsb.Append(@"{padding-top: 40px;}");
            htmlsb.Append(@"h2");
            htmlsb.Append(@"{background: #87CEFA;color: white;font-size: 18px;height:25px;padding:0 0 0 10px;}");
            htmlsb.Append(@".divC");
            htmlsb.Append(@"{padding-left:20px;padding-top:30px;}");
            htmlsb.Append(@".fontKey");
            htmlsb.Append(@"{color: red;font-size: 18px;}");
            htmlsb.Append(@"body");
            htmlsb.Append(@"{margin: 0;font-family: "+Resources.CFText.FontFamily +" ;color: #666666;font-size: 12px;}");
            htmlsb.Append(@"</style>");
            htmlsb.Append("</head>");
            htmlsb.AppendFormat(@"<body style=""margin: 0px; font-family: {0}; font-size: 13px"">", Resources.CFText.FontFamily);
            htmlsb.Append(@"<div>");
            htmlsb.Append(@"<div id=""tabs"" class=""ui-tabs ui-widget ui-widget-content ui-corner-all"" >");
            htmlsb.Append(@"<h2>"+Resources.InventoryText.GetPasswordTitle+"</h2>");
            htmlsb.Append(@"<div style=""height: 490px"" id=""tabs-1"" class=""ui-tabs-panel ui-widget-content ui-corner-bottom"">");
            htmlsb.Append(@"<div >&nbsp;<br>" + Resources.InventoryText.ThxInterestWA + "</div>");
            htmlsb.Append(@"<div >&nbsp;<br>" + Resources.InventoryText.NameAndPWDListed + " :</div>");
            // The resource text is joined into the format string before AppendFormat runs, so any
            // brace in that text would be parsed as a format item.
            htmlsb.AppendFormat(@"<div >" + Resources.InventoryText.Email + @" :<font class=""fontKey"">{0}</font></div>", userno);
            // The password is shown in the fontKey style, and the change tip follows it in
            // brackets.
            htmlsb.AppendFormat(@"<div >" + Resources.InventoryText.AssignedPassword + @" : <font class=""fontKey"">{0}</font> (" + Resources.InventoryText.PasswordChangeTips + ")</div>", password);
            htmlsb.Append(@"<div >&nbsp;<br>" + Resources.InventoryText.ThxAgainWA + "</div>");
            htmlsb.Append(@"<div >&nbsp;<br>" + Resources.InventoryText.Cheers + ",</div>");
            htmlsb.Append(@"<div >DraviNex.com</div>");
            htmlsb.Append(@"</body>");
            htmlsb.Append("</html>");
            return htmlsb.ToString();
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable {
            get {
                return false;
            }
        }
    }
}
