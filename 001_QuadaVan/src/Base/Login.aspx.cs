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
            HttpCookie LanguageCookie = Request.Cookies.Get("WA_Language");
            if (LanguageCookie != null)
            {
                Language = LanguageCookie.Value;
            }
            Page.Culture = Language;
            Page.UICulture = Language;
        }
    }
}
