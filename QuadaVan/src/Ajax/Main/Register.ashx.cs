/*
 * Handles an AJAX registration post. It checks the email and country from the request; when both
 * pass, it creates an account book, a user, a default currency and an admin link between them,
 * emails an activation link, and returns a redirect URL. ProcessRequest sets the thread culture
 * from the resolved language before RegisterJson runs, so every Resources string in the validation
 * messages and the mail body comes out in that language. RegisterJson relies on the context and
 * language that ProcessRequest stores in instance fields, and the three mail builders read those
 * fields to URL-encode values and build the activation link. The reply is a list of MessageJson
 * items: error items tied to form controls, or one url item on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;
using Zero.WebHelper;
using System.Configuration;
using System.Data;
using System.Data.Entity.Core.Objects.DataClasses;

using System.Data.Entity.Core.Objects;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.Main
{
    /// <summary>
    /// HTTP handler for the registration form. IsReusable returns false, so instances are not
    /// reused across requests, and the per-request fields _context and Language are not shared
    /// between requests.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Register : IHttpHandler
    {

        /// <summary>
        /// Set at the start of ProcessRequest and read later for Server.UrlEncode, so RegisterJson
        /// and the mail builders need ProcessRequest to have run first.
        /// </summary>
        private HttpContext _context;
        /// <summary>
        /// Culture name from the resolved CommonInformation. It is placed in the activation link's
        /// language parameter and also used to build the CultureInfo for this thread.
        /// </summary>
        private string Language = "";
        public void ProcessRequest(HttpContext context)
        {
            _context = context;

            // Resolves the concrete CommonInformation type from the shared container and uses it
            // through the ICommonInformation interface.
            Zero.WebHelper.ICommonInformation behavior = Zero.WebHelper.Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();
            context.Response.ContentType = "text/plain";

            Language = behavior.GetLanguage();
            // Sets both CurrentCulture and CurrentUICulture. Generated resource classes look
            // strings up by the UI culture, so every Resources value read later in this request
            // follows Language. A name CultureInfo does not accept makes the constructor throw
            // before any output is written.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Language);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Language);
            context.Response.Write(RegisterJson());
        }

        /// <summary>
        /// Runs every validation first and adds one error item per failed check, so the client can
        /// show several messages at once. Only when no error was collected does it write to the
        /// database, send the mail and replace the list with a single url item.
        /// </summary>
        public string RegisterJson()
        {
            Entities db = new Entities();
            List<MessageJson> lstMsg = new List<MessageJson>();
            MessageJson json = new MessageJson();

            string strEmail = RequestHelper.GetString("txtEmail", "");
            // An empty email yields only the EmailEmpty error, and the format and duplicate checks
            // are skipped.
            if (strEmail == "")
            {
                json = new MessageJson();
                json.Key = "error";
                json.Value = Resources.Messages.EmailEmpty;
                json.ControlName = "txtEmail";
                lstMsg.Add(json);
            }
            else
            {
                // An invalid format adds an error but does not stop the duplicate check below, so
                // a malformed address that is already stored gets two error items.
                if (!Common.IsValidEmail(strEmail))
                {
                    json = new MessageJson();
                    json.Key = "error";
                    json.Value = Resources.Messages.InvalidEmail;
                    json.ControlName = "txtEmail";
                    lstMsg.Add(json);
                }

                IQueryable<TUser> exist = db.TUser.Where(c => c.FEmail.ToLower() == strEmail.ToLower());
                if (exist.Count() > 0)
                {
                    json = new MessageJson();
                    json.Key = "error";
                    json.Value = Resources.Messages.EmailExist;
                    json.ControlName = "txtEmail";
                    lstMsg.Add(json);
                }
            }

            // The country value is read from the ddlFlag field, but its error item names
            // ddlCountry as the control to highlight.
            string strCountry = RequestHelper.GetString("ddlFlag", "");
            if (strCountry == "")
            {
                json = new MessageJson();
                json.Key = "error";
                json.Value = Resources.Messages.ChooseCountry;
                json.ControlName = "ddlCountry";
                lstMsg.Add(json);
            }
            // Everything below runs only with zero collected errors. For example, a valid new
            // email with no country returns just the ChooseCountry error and writes nothing.
            if (lstMsg.Count == 0)
            {
                TAccountBook entity = new TAccountBook();
                byte[] randomBytes = new byte[4];
                using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
                {
                    rng.GetBytes(randomBytes);
                }
                // The remainder modulo 900000000 lies in 0..899999999, and adding 100000000 gives
                // 100000000..999999999, so the string is always nine digits. For example, a raw
                // value of 4000000000 gives 4000000000 % 900000000 = 400000000, plus 100000000 =
                // 500000000.
                String strRandmon = (BitConverter.ToUInt32(randomBytes, 0) % 900000000u + 100000000u).ToString();

                // IsCom selects the registration kind: "p" or "s" override the type below, and any
                // other value, including the default "f", keeps the "we" path.
                string isCom = RequestHelper.GetString("IsCom", "f");

                entity.FName = RequestHelper.GetString("txtCompanyNO", "");
                entity.FContact = RequestHelper.GetString("txtContactPerson", "");
                entity.FContactNO = RequestHelper.GetString("txtContact", "");
                entity.FEmail = RequestHelper.GetString("txtEmail", "");
                // Only the first character of cheCPAFirm is kept. It drives the subject and body
                // chosen for the mail, unless IsCom replaces it.
                entity.FCpafirm = RequestHelper.GetString("cheCPAFirm", "e").Substring(0, 1);
                entity.FRegistType = "we";

                // The pairs are kept in step: FCpafirm "p" goes with FRegistType "wp" and "s" with
                // "ws". Otherwise FRegistType stays "we" and FCpafirm keeps the first character of
                // cheCPAFirm.
                if (isCom == "p")
                {
                    entity.FCpafirm = "p";
                    entity.FRegistType = "wp";
                }
                else if (isCom == "s")
                {
                    entity.FCpafirm = "s";
                    entity.FRegistType = "ws";
                }
                entity.FOtherIndus = RequestHelper.GetString("txtOtherIndus", "");
                entity.FCountry = strCountry;
                // The account starts with FIsValid set to 0 and stores the code that the emailed
                // link carries.
                entity.FIsValid = 0;
                // From the nine-digit string, Length - 7 = 2, so the code is six characters
                // starting at index 2. For "123456789" that is "345678".
                entity.FValidCode = strRandmon.Substring(strRandmon.Length - 7, 6);
                entity.FJoinDate = DateTime.Now;
                entity.FIndustry = RequestHelper.GetString("ddlIndustry", "");

                TUser user = new TUser();
                user.FNO = "";
                // Uses the same substring as FValidCode, so the user's initial password and the
                // validation code are equal.
                user.FPassword = strRandmon.Substring(strRandmon.Length - 7, 6);
                user.FFristName = "";
                user.FLastName = entity.FContact;
                user.FDesc = "";
                user.FEmail = entity.FEmail;
                user.FGender = 0;
                user.FRemark = "";
                // The birthday is fixed at 1 January 1900, because the form collects none.
                user.FBirthday = new DateTime(1900, 1, 1);

                // WebSiteIP is the base URL for the links, stylesheets and the returned redirect.
                // If the setting is missing, the indexer returns null and ToString throws.
                string strWebSiteIP = ConfigurationManager.AppSettings["WebSiteIP"].ToString();
                // Placeholders: {0} is the encoded email, {1} and {2} both take the encoded
                // FValidCode, {3} is the base and {4} the unencoded Language. The same link is
                // rebuilt in the mail builders from user.FPassword, which equals FValidCode.
                string strRedirectUrl = string.Format("{3}/Main/CompleteRegist.aspx?email={0}&password={1}&code={2}&language={4}",
                    _context.Server.UrlEncode(entity.FEmail),
                    _context.Server.UrlEncode(entity.FValidCode),
                    _context.Server.UrlEncode(entity.FValidCode), strWebSiteIP, Language);
                entity.FURL = strRedirectUrl;

                db.AddToTAccountBook(entity);
                db.AddToTUser(user);
                // The first save comes before the currency and link rows are created, because
                // those rows read entity.FIDAB and user.FIDUser, which Entity Framework fills from
                // the store on save.
                db.SaveChanges();

                TCurrency cur = new TCurrency();
                cur.FName = RequestHelper.GetString("curName", "");
                cur.FCur = RequestHelper.GetString("cur", "");
                cur.FIDAB = entity.FIDAB;
                // The new book gets one currency with rate 1 and type 1, named from the curName
                // and cur fields.
                cur.FRate = 1;
                cur.FType = 1;
                db.AddToTCurrency(cur);

                TUserAccount ua = new TUserAccount();
                ua.FIDAB = entity.FIDAB;
                ua.FIDUser = user.FIDUser;
                // Makes the new user the admin of the new account book.
                ua.FIsAdmin = 1;
                db.AddToTUserAccount(ua);

                // The second save commits the currency and the user link. The mail is sent only
                // after both saves, so a failed Send leaves these rows stored and throws out of
                // the handler without a JSON reply.
                db.SaveChanges();

                #region SendOut Mail

                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                // Mail goes through an SMTP server on the local machine over the network delivery
                // method set below.
                smtp.Host = "127.0.0.1";
                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
                message.From = new System.Net.Mail.MailAddress("noreply@registration.example", Resources.ControlText.DraviNex);
                message.To.Add(new System.Net.Mail.MailAddress(entity.FEmail));
                // The template follows FCpafirm after the IsCom override: "p" gives the personal
                // mail, "s" the standard one, and any other value the default online mail. Each
                // subject matches the heading its builder writes.
                if (entity.FCpafirm == "p")
                {
                    message.Subject = Resources.WebText.StepPersonal;
                    message.Body = GetMailHTMLPersonal(user.FNO, user.FPassword, entity.FValidCode, user.FEmail, user.FLastName);
                }
                else if (entity.FCpafirm == "s")
                {
                    message.Subject = Resources.WebText.StepOnlineStd;
                    message.Body = GetMailHTMLStandard(user.FNO, user.FPassword, entity.FValidCode, user.FEmail, user.FLastName);
                }
                else
                {
                    message.Subject = Resources.WebText.StepOnline;
                    message.Body = GetMailHTML(user.FNO, user.FPassword, entity.FValidCode, user.FEmail, user.FLastName);
                }
                message.IsBodyHtml = true;
                smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                smtp.Send(message);
                #endregion

                // Clears the list, which is empty at this point because of the earlier check, and
                // returns only the url item that sends the browser to Register.aspx for the new
                // book's FIDAB.
                lstMsg.Clear();
                json = new MessageJson();
                json.Key = "url";
                json.Value = ConfigurationManager.AppSettings["WebSiteIP"].ToString() + "/Main/Register.aspx?IDAB=" + entity.FIDAB;
                json.ControlName = "";
                lstMsg.Add(json);
            }

            // Serializes the list through the shared helper, both for errors and for the single
            // url item.
            return Zero.WebHelper.Json.Get(lstMsg);
        }


        /// <summary>
        /// Builds the default activation mail. In the link, email, password and code are
        /// URL-encoded, and Language is joined into the format string itself rather than passed as
        /// an argument. All texts come from Resources in the current UI culture, so the handler's
        /// culture setting must precede this call.
        /// </summary>
        private string GetMailHTML(string userno, string password, string code, string email, string username)
        {
            string strWebSiteIP = ConfigurationManager.AppSettings["WebSiteIP"].ToString();
            string strRedirectUrl = string.Format("{3}/Main/CompleteRegist.aspx?email={0}&password={1}&code={2}&language=" + Language,
                    _context.Server.UrlEncode(email),
                    _context.Server.UrlEncode(password),
                    _context.Server.UrlEncode(code), ConfigurationManager.AppSettings["WebSiteIP"]);
            #region message
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The document head pulls stylesheets from the site base URL and adds inline styles,
            // so the mail renders the same tab look as the site pages.
            builder.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            builder.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
            builder.AppendFormat("<head ><title>{0}</title>",Resources.WebText.Register);
            builder.Append("<meta content=\"IE=EmulateIE7\" http-equiv=\"X-UA-Compatible\">");
            builder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/cupertino/jquery-ui-1.8rc3.custom.css\">", strWebSiteIP);
            builder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/ui.jqgrid.css\">", strWebSiteIP);
            builder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/zero.css\">", strWebSiteIP);
            builder.AppendFormat("<style type=\"text/css\">");
            builder.Append(".titleClass");
            builder.Append("{color: #000066;font-size: 25px;font-weight: bolder;padding-top: 10px;padding-left: 10px;}");
            builder.Append(".titleSpace");
            builder.Append("{padding-top: 40px;}");
            builder.Append("h2");
            builder.Append("{background: #87CEFA;color: white;font-size: 18px;height:25px;padding:0 0 0 10px;}");
            builder.Append(".divC");
            builder.Append("{padding-left:20px;padding-top:30px;}");
            builder.Append(".fontKey");
            builder.Append("{color: blue;font-size: 13px;}");
            builder.Append("body");
            builder.Append("{margin: 0;font-family: " + Resources.CFText.FontFamily + " ;color: #666666;font-size: 12px;}");
            builder.Append("</style>");
            builder.Append("</head>");
            builder.AppendFormat("<body style=\"margin: 0px; font-family: {0}; font-size: 13px\">", Resources.CFText.FontFamily);
            builder.Append("<div>");
            builder.Append("<div id=\"tabs\" class=\"ui-tabs ui-widget ui-widget-content ui-corner-all\" >");
            builder.AppendFormat("<h2>{0}</h2>", Resources.WebText.StepOnline);
            builder.Append("<div style=\"height: 490px\" id=\"tabs-1\" class=\"ui-tabs-panel ui-widget-content ui-corner-bottom\">");
            // The recipient name is HTML-encoded, while the email and password written further
            // down are inserted as they are.
            builder.AppendFormat("<div >&nbsp;<br>{0} {1},</div>",  Resources.WebText.Dear, HttpUtility.HtmlEncode(username));
            builder.Append(Resources.WebText.ThxFreePlatform);
            builder.Append(Resources.WebText.FinalStepActivate);
            // The link is written twice, as the href and as the visible text, so it can be copied
            // even where links are not clickable.
            builder.AppendFormat("<div ><a href=\"{0}\" >{0}</a></div>", strRedirectUrl); 
            builder.Append("<div ></div>");
            builder.Append(Resources.WebText.EmailPWListed);
            builder.AppendFormat("<div >{0} :<font class=\"fontKey\">{1}</font></div>", Resources.WebText.Email, email);
            // Shows the assigned password next to the PWChanged1 note. The personal template uses
            // PWChanged2 here instead.
            builder.AppendFormat("<div >{0} : <font class=\"fontKey\">{1}</font>&nbsp;{2}</div>", Resources.WebText.AssignPW, password, Resources.WebText.PWChanged1);
            builder.Append(Resources.WebText.AgainThx1);
            builder.Append(Resources.WebText.Cheers);
            builder.Append(Resources.WebText.WACom);
            builder.Append("</div></div></div>");
            builder.Append("</body>");
            builder.Append("</html>");
            #endregion
            return builder.ToString();
        }

        /// <summary>
        /// Same layout and link as GetMailHTML. It differs only in the StepOnlineStd heading and
        /// the ThxFreePlatformStd and AgainThx1Std texts, used when FCpafirm is "s".
        /// </summary>
        private string GetMailHTMLStandard(string userno, string password, string code, string email, string username)
        {
            string strWebSiteIP = ConfigurationManager.AppSettings["WebSiteIP"].ToString();
            string strRedirectUrl = string.Format("{3}/Main/CompleteRegist.aspx?email={0}&password={1}&code={2}&language=" + Language,
                    _context.Server.UrlEncode(email),
                    _context.Server.UrlEncode(password),
                    _context.Server.UrlEncode(code), ConfigurationManager.AppSettings["WebSiteIP"]);
            #region message
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            builder.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
            builder.AppendFormat("<head ><title>{0}</title>", Resources.WebText.Register);
            builder.Append("<meta content=\"IE=EmulateIE7\" http-equiv=\"X-UA-Compatible\">");
            builder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/cupertino/jquery-ui-1.8rc3.custom.css\">", strWebSiteIP);
            builder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/ui.jqgrid.css\">", strWebSiteIP);
            builder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/zero.css\">", strWebSiteIP);
            builder.AppendFormat("<style type=\"text/css\">");
            builder.Append(".titleClass");
            builder.Append("{color: #000066;font-size: 25px;font-weight: bolder;padding-top: 10px;padding-left: 10px;}");
            builder.Append(".titleSpace");
            builder.Append("{padding-top: 40px;}");
            builder.Append("h2");
            builder.Append("{background: #87CEFA;color: white;font-size: 18px;height:25px;padding:0 0 0 10px;}");
            builder.Append(".divC");
            builder.Append("{padding-left:20px;padding-top:30px;}");
            builder.Append(".fontKey");
            builder.Append("{color: blue;font-size: 13px;}");
            builder.Append("body");
            builder.Append("{margin: 0;font-family: " + Resources.CFText.FontFamily + " ;color: #666666;font-size: 12px;}");
            builder.Append("</style>");
            builder.Append("</head>");
            builder.AppendFormat("<body style=\"margin: 0px; font-family: {0}; font-size: 13px\">", Resources.CFText.FontFamily);
            builder.Append("<div>");
            builder.Append("<div id=\"tabs\" class=\"ui-tabs ui-widget ui-widget-content ui-corner-all\" >");
            builder.AppendFormat("<h2>{0}</h2>", Resources.WebText.StepOnlineStd);
            builder.Append("<div style=\"height: 490px\" id=\"tabs-1\" class=\"ui-tabs-panel ui-widget-content ui-corner-bottom\">");
            // The recipient name is HTML-encoded here too.
            builder.AppendFormat("<div >&nbsp;<br>{0} {1},</div>",  Resources.WebText.Dear, HttpUtility.HtmlEncode(username));
            builder.Append(Resources.WebText.ThxFreePlatformStd);
            builder.Append(Resources.WebText.FinalStepActivate);
            builder.AppendFormat("<div ><a href=\"{0}\" >{0}</a></div>", strRedirectUrl);
            builder.Append("<div ></div>");
            builder.Append(Resources.WebText.EmailPWListed);
            builder.AppendFormat("<div >{0} :<font class=\"fontKey\">{1}</font></div>", Resources.WebText.Email, email);
            builder.AppendFormat("<div >{0} : <font class=\"fontKey\">{1}</font>&nbsp;{2}</div>", Resources.WebText.AssignPW, password, Resources.WebText.PWChanged1);
            builder.Append(Resources.WebText.AgainThx1Std);
            builder.Append(Resources.WebText.Cheers);
            builder.Append(Resources.WebText.WACom);
            builder.Append("</div></div></div>");

            builder.Append("</body>");
            builder.Append("</html>");
            #endregion
            return builder.ToString();
        }


        /// <summary>
        /// Variant for FCpafirm "p". It keeps the same link and layout but uses the StepPersonal
        /// heading, ThxPersonal, FinalStepActivate1, PWChanged2 and AgainThx2 texts.
        /// </summary>
        private string GetMailHTMLPersonal(string userno, string password, string code, string email, string username)
        {
            string strWebSiteIP = ConfigurationManager.AppSettings["WebSiteIP"].ToString();
            string strRedirectUrl = string.Format("{3}/Main/CompleteRegist.aspx?email={0}&password={1}&code={2}&language=" + Language,
                    _context.Server.UrlEncode(email),
                    _context.Server.UrlEncode(password),
                    _context.Server.UrlEncode(code), ConfigurationManager.AppSettings["WebSiteIP"]);
            #region message
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            builder.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
            builder.AppendFormat("<head ><title>{0}</title>", Resources.WebText.Register);
            builder.Append("<meta content=\"IE=EmulateIE7\" http-equiv=\"X-UA-Compatible\">");
            builder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/cupertino/jquery-ui-1.8rc3.custom.css\">", strWebSiteIP);
            builder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/ui.jqgrid.css\">", strWebSiteIP);
            builder.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/zero.css\">", strWebSiteIP);
            builder.AppendFormat("<style type=\"text/css\">");
            builder.Append(".titleClass");
            builder.Append("{color: #000066;font-size: 25px;font-weight: bolder;padding-top: 10px;padding-left: 10px;}");
            builder.Append(".titleSpace");
            builder.Append("{padding-top: 40px;}");
            builder.Append("h2");
            builder.Append("{background: #87CEFA;color: white;font-size: 18px;height:25px;padding:0 0 0 10px;}");
            builder.Append(".divC");
            builder.Append("{padding-left:20px;padding-top:30px;}");
            builder.Append(".fontKey");
            builder.Append("{color: blue;font-size: 13px;}");
            builder.Append("body");
            builder.Append("{margin: 0;font-family: " + Resources.CFText.FontFamily + " ;color: #666666;font-size: 12px;}");
            builder.Append("</style>");
            builder.Append("</head>");
            builder.AppendFormat("<body style=\"margin: 0px; font-family: {0}; font-size: 13px\">", Resources.CFText.FontFamily);
            builder.Append("<div>");
            builder.Append("<div id=\"tabs\" class=\"ui-tabs ui-widget ui-widget-content ui-corner-all\" >");
            builder.AppendFormat("<h2>{0}</h2>", Resources.WebText.StepPersonal);
            builder.Append("<div style=\"height: 490px\" id=\"tabs-1\" class=\"ui-tabs-panel ui-widget-content ui-corner-bottom\">");
            builder.AppendFormat("<div >&nbsp;<br>{0} {1},</div>",  Resources.WebText.Dear, HttpUtility.HtmlEncode(username));
            builder.Append(Resources.WebText.ThxPersonal);
            builder.Append(Resources.WebText.FinalStepActivate1);
            builder.AppendFormat("<div ><a href=\"{0}\" >{0}</a></div>", strRedirectUrl);
            builder.Append("<div ></div>");
            builder.Append(Resources.WebText.EmailPWListed);
            builder.AppendFormat("<div >{0} :<font class=\"fontKey\">{1}</font></div>", Resources.WebText.Email, email);
            // This row has an extra space after the non-breaking space, unlike the other two
            // templates.
            builder.AppendFormat("<div >{0} : <font class=\"fontKey\">{1}</font>&nbsp; {2}</div>", Resources.WebText.AssignPW, password, Resources.WebText.PWChanged2);
            builder.Append(Resources.WebText.AgainThx2);
            builder.Append(Resources.WebText.Cheers);
            builder.Append(Resources.WebText.WACom);
            builder.Append("</div></div></div>");
            builder.Append("</body>");
            builder.Append("</html>");
            #endregion
            return builder.ToString();
        }
        /// <summary>
        /// Returning false makes ASP.NET create a handler per request, which the mutable _context
        /// and Language fields depend on.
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
