using Zero.Core.Data;
using Zero.Core.Data.Context;
using Zero.Core.DelegateObject;
using Zero.Core.Infrastructure;
using Zero.Core.Infrastructure.Attribute;
using Zero.Core.Infrastructure.Email;
using Zero.Core.Models.Membership;
using Zero.Core.Models.PersonalSystem;
using Zero.Core.Models.System;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.Controllers;
using Zero.WebHelper.Infrastructure;
using Zero.WebHelper.RoleFilters;
using Zero.WebHelper.UIAuxiliary;
using Zero.WebHelper.ViewModels;
using Zero.WebHelper.ViewModels.Utils;
using QuadaVan.Validator.Report;
using System.Web;
using System.Net.Mail;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure.Timer;
using Zero.WebHelper.Auxiliary;
using ImageRelated;
using System.Management;
using System.Security.Cryptography;
using System.Data.SqlClient;
using Microsoft.Practices.Unity;
using QuadaVan.Validator.Others;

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
