using System;
using System.Configuration;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.CPA
{
    /// <summary>
    /// CPA 注册 (Ajax/CPA/Regist.ashx, TAccountBookCPA) 及代理商注册 (Ajax/Reseller/Regist.ashx, TAccountBookReseller):
    /// POST txtEmail, txtCompanyNO 写入未确认的注册 (随机密码, 编号 C/R + FIDAB) 并寄出密码及确认链接;
    /// 确认链接 (GET email, code) 如公司注册一样启用注册并登录
    /// </summary>
    public class Regist : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            string email = RequestHelper.GetString("txtEmail", RequestHelper.GetString("email"));
            string code = RequestHelper.GetString("code");
            bool reseller = context.Request.Path.Contains("/Reseller/");
            Entities db = new Entities();
            TAccountBookReseller rAB = reseller ? db.TAccountBookReseller.FirstOrDefault(c => c.FEmail == email) : null;
            TAccountBookCPA cAB = reseller ? null : db.TAccountBookCPA.FirstOrDefault(c => c.FEmail == email);
            if (code != "")
            {
                if (rAB != null && rAB.FIsValid == 0 && rAB.FValidCode == code)
                {
                    rAB.FIsValid = 1;
                    context.Session[SessionName.IDABReseller] = rAB.FIDAB;
                }
                else if (cAB != null && cAB.FIsValid == 0 && cAB.FPassword == code)
                {
                    cAB.FIsValid = 1;
                    context.Session[SessionName.IDABCPA] = cAB.FIDAB;
                }
                db.SaveChanges();
                context.Response.Redirect(RequestHelper.GetPath() + (reseller ? "Reseller/Index.aspx" : "CPA/Infor.aspx"));
                return;
            }
            if (!Common.IsValidEmail(email) || rAB != null || cAB != null)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Common.IsValidEmail(email) ? Resources.InventoryText.MsgExistCPA : Resources.Messages.InvalidEmail, "txtEmail")));
                return;
            }

            byte[] randomBytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            string password = (BitConverter.ToUInt32(randomBytes, 0) % 900000u + 100000u).ToString();
            string name = RequestHelper.GetString("txtCompanyNO");
            long id;
            if (reseller)
            {
                rAB = new TAccountBookReseller { FEmail = email, FName = name, FPassword = password, FValidCode = password, FIsValid = 0, FJoinDate = DateTime.Now };
                db.AddToTAccountBookReseller(rAB);
                db.SaveChanges();
                id = rAB.FIDAB;
                rAB.FNO = "R" + id.ToString("D5");
            }
            else
            {
                cAB = new TAccountBookCPA { FEmail = email, FName = name, FPassword = password, FIsValid = 0 };
                db.AddToTAccountBookCPA(cAB);
                db.SaveChanges();
                id = cAB.FIDAB;
                cAB.FNO = "C" + id.ToString("D5");
            }
            db.SaveChanges();

            string link = string.Format("{0}{1}?email={2}&code={3}", ConfigurationManager.AppSettings["WebSiteIP"], context.Request.Path, HttpUtility.UrlEncode(email), password);
            SmtpClient smtp = new SmtpClient();
            smtp.Host = "127.0.0.1";
            MailMessage message = new MailMessage();
            message.From = new MailAddress("noreply@dravinex.com", Resources.ControlText.DraviNex);
            message.To.Add(new MailAddress(email));
            message.Subject = reseller ? Resources.WebText.Register : Resources.WebText.CPAProfessionalsRegistration;
            message.Body = string.Format("<div>{0}</div><div>{1} :</div><div>{2} : {3}</div><div>{4} : {5}</div><div><a href=\"{6}\">{6}</a></div><div>DraviNex.com</div>",
                Resources.InventoryText.ThxInterestWA, Resources.InventoryText.NameAndPWDListed, Resources.InventoryText.Email, email, Resources.InventoryText.AssignedPassword, password, link);
            message.IsBodyHtml = true;
            smtp.Send(message);
            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson(Resources.InventoryText.ThxInterestWA)));
        }

        public bool IsReusable
        {
            get { return false; }
        }
    }
}
