/*
 * Handles a password-reminder request by looking up a user by the submitted email and mailing that
 * user's stored password. The mail goes to the address of the account book linked to the user.
 * ProcessRequest first sets the thread culture, so every Resources string used by DoForget and
 * GetMailHTML comes out in that language. DoForget then finds the records, sends the HTML body
 * built by GetMailHTML, and returns JSON. That JSON holds either an error for the txtUser field or
 * a redirect URL.
 */
using System.Web;
using System.Web.Services;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Zero.WebHelper;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Configuration;
using System.Net.Mail;
using System.Text;
using System.Collections.Generic;
using Unity;

namespace QuadaVan.Ajax.Main
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Forget : IHttpHandler
    {
        #region IHttpHandler Members
        /// <summary>
        /// The culture must be set before DoForget runs, because the localized Resources texts for
        /// the error, subject and mail body are read under the current thread culture.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            ICommonInformation commonParams = Helper.getContainer().Resolve<CommonInformation>();
            String language = commonParams.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            context.Response.ContentType = "text/plain";
            context.Response.Write(DoForget(context));
        }

        /// <summary>
        /// The chain is TUser by email, then TUserAccount, then TAccountBook. A missing user gives
        /// the error JSON. A missing account or account book makes First throw, and that throw is
        /// not caught here. Send failures also propagate.
        /// </summary>
        public string DoForget(HttpContext context)
        {
            String user = "";
            // 获取外部提交参数
            user = RequestHelper.GetString("txtUser", "");

            // 读取数据库
            Entities dc = new Entities();

            // 校验邮箱
            var model = dc.TUser.FirstOrDefault(a => a.FEmail == user);
            // FirstOrDefault returns null when no TUser has this FEmail, including when txtUser is
            // absent and user stays empty.
            if (model == null)
            {
                // 账户不存在
                return Json.Get(new { result = "error", message = Resources.WebText.InvalidEmailPW, id = "txtUser" });
            }

            // 获取用户账户
            var modelUserAccount = dc.TUserAccount.First(a => a.FIDUser == model.FIDUser);

            // 获取账套
            var modelAB = dc.TAccountBook.First(a => a.FIDAB == modelUserAccount.FIDAB);

            //建立Smtp对象
            SmtpClient smtpClient = new SmtpClient();

            smtpClient.Host = "127.0.0.1";

            // The recipient is the account book's FEmail, not the submitted address. The two can
            // differ.
            MailMessage mailMessage = new MailMessage();

            List<MessageJson> list = new List<MessageJson>();
            MessageJson json = new MessageJson();

            //发送方
            mailMessage.From = new MailAddress("noreply@mailer.example", Resources.ControlText.DraviNex);

            //收件人，可以多个收件人哦
            mailMessage.To.Add(new MailAddress(modelAB.FEmail));

            //邮件标题===
            mailMessage.Subject = Resources.WebText.GetPWSubj;

            //==========邮件内容标记====
            mailMessage.Body = GetMailHTML(user, model.FPassword);

            //是否为html格式
            mailMessage.IsBodyHtml = true;

            //发送邮件
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;

            //将邮件发送到SMTP邮件服务器
            smtpClient.Send(mailMessage);

            list.Clear();

            // 完成页面重定向
            json = new MessageJson();
            json.Key = "url";
            json.Value = ConfigurationManager.AppSettings["WebSiteIP"].ToString()+"/Main/ForgetPW.aspx";
            json.ControlName = "";
            list.Add(json);

            // The result is a one-element list whose Key is "url".
            return Json.Get(list);
        }

        /// <summary>
        /// 拼接邮件模板Html
        /// </summary>
        /// <param name="userno">用户名</param>
        /// <param name="password">密码</param>
        /// <returns>页面字符串</returns>
        private String GetMailHTML(String userno, String password)
        {
            // This is the same WebSiteIP base used for the redirect. Here it prefixes the three
            // stylesheet links, so mail clients load them from the site.
            String url = ConfigurationManager.AppSettings["WebSiteIP"].ToString();
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            sb.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
            // The page title reuses the mail subject text.
            sb.AppendFormat("<head ><title>{0}</title>", Resources.WebText.GetPWSubj);
            sb.Append("<meta content=\"IE=EmulateIE7\" http-equiv=\"X-UA-Compatible\">");
            sb.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/cupertino/jquery-ui-1.8rc3.custom.css\">", url);
            sb.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/ui.jqgrid.css\">", url);
            sb.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/zero.css\">", url);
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
            // The font family from resources is concatenated into the CSS body rule and also into
            // the body style attribute below.
            sb.Append("{margin: 0;font-family: " + Resources.CFText.FontFamily + " ;color: #666666;font-size: 12px;}");
            sb.Append("</style>");
            sb.Append("</head>");
            sb.AppendFormat("<body style=\"margin: 0px; font-family: {0}; font-size: 13px\">", Resources.CFText.FontFamily);
            sb.Append("<div>");
            sb.Append("<div id=\"tabs\" class=\"ui-tabs ui-widget ui-widget-content ui-corner-all\" >");

            // Resource strings are appended as is, so any markup they contain goes straight into
            // the mail.
            sb.Append(Resources.WebText.GetPW);
            sb.Append("<div style=\"height: 490px\" id=\"tabs-1\" class=\"ui-tabs-panel ui-widget-content ui-corner-bottom\">");
            sb.Append(Resources.WebText.ThxForget);
            sb.Append(Resources.WebText.UNPWListed);
            // The submitted user value is written into the body unchanged.
            sb.AppendFormat("<div >{0} : {1}</div>", Resources.WebText.UserName, userno);
            // The password passed in, model.FPassword from DoForget, appears between the AssignPW
            // label and the PWChanged text.
            sb.AppendFormat("<div >{0} : {1} {2}</div>", Resources.WebText.AssignPW, password,Resources.WebText.PWChanged);
            sb.Append(Resources.WebText.AgainThx);
            sb.Append(Resources.WebText.Cheers);
            sb.Append(Resources.WebText.WACom);
            sb.Append("</body>");
            sb.Append("</html>");
            return sb.ToString();
        }

        /// <summary>
        /// 处理程序是否可重用
        /// </summary>
        public bool IsReusable
        {
            // Returning false makes ASP.NET create a new handler instance for each request.
            get
            {
                return false;
            }
        }
        #endregion
    }
}
