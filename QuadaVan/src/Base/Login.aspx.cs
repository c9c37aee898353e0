/*
 * Sets the page culture from a cookie or the browser's first preferred language. On the OK button,
 * it mails an enquiry to a fixed admin address through an SMTP server on the local machine, using
 * the selected subject and the posted name, email and content fields.
 */
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using System.Web;
using System.Net.Mail;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Management;
using System.Security.Cryptography;
using System.Data.SqlClient;
using Unity;

namespace QuadaVan.Base
{
    public class Enquiry : Page
    {
        protected HtmlForm baseForm;
        protected DropDownList ddlsubject;
        protected Button btnOK;
        protected void Page_Load(object sender, EventArgs e)
        {
            //本地化
            string Language = Request.UserLanguages != null && Request.UserLanguages.Length > 0 ? Request.UserLanguages[0] : "auto";
            // When the WA_Language cookie is present, its value overrides the browser's language
            // header, and "auto" is used when the browser sends no languages.
            HttpCookie LanguageCookie = Request.Cookies.Get("WA_Language");
            if (LanguageCookie != null)
            {
                Language = LanguageCookie.Value;
            }
            // Both cultures get the same value, so number and date formatting follow it, as does
            // resource text such as Resources.WebText.
            Page.Culture = Language;
            Page.UICulture = Language;
        }

        /// <summary>
        /// 寄出咨询: 主题, 姓名, 邮箱及内容, 经站点的 SMTP 寄给管理员
        /// </summary>
        protected void btnOK_Click(object sender, EventArgs e)
        {
            SmtpClient smtp = new SmtpClient();
            smtp.Host = "127.0.0.1";
            MailMessage message = new MailMessage();
            message.From = new MailAddress("noreply@dravinex.example", "DraviNex");
            message.To.Add(new MailAddress("admin@dravinex.example", "Admin"));
            message.Subject = Resources.WebText.Enquiry + ": " + ddlsubject.SelectedValue;
            // Fields are read from the raw posted form by name. For example, name Ann, email a@b
            // and content Hi give "Ann <a@b>", a blank line, then "Hi".
            message.Body = string.Format("{0} <{1}>\n\n{2}", Request.Form["txtName"], Request.Form["txtEmail"], Request.Form["txtContent"]);
            // The send is synchronous and has no handler here, so any SMTP error propagates out of
            // the click event.
            smtp.Send(message);
        }
    }
}
