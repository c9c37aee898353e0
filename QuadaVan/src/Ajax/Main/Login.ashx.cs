using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Main
{
    /// <summary>
    /// 用邮箱和密码登录, 写入与 CompleteRegist 相同的登录会话; Keep=yes 时写入 Keep/IDAB/IDUser cookie 及其 Token (Helper.KeepToken)
    /// 安装版 (Soft/Login.aspx, Soft/LoginPersonal.aspx) 带 IDAB: 只登录该公司
    /// </summary>
    public class Login : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation comm = Helper.getContainer().Resolve<CommonInformation>();
            string email = RequestHelper.GetString("txtEmail");
            string password = RequestHelper.GetString("txtPassword");
            long IDAB = RequestHelper.GetLong("IDAB", 0);

            Entities db = new Entities();
            TUser user = db.TUser.FirstOrDefault(c => c.FEmail == email);
            TUserAccount userAccount = user == null || user.FPassword != password ? null : db.TUserAccount.FirstOrDefault(c => c.FIDUser == user.FIDUser && (IDAB == 0 || c.FIDAB == IDAB));
            TAccountBook accountBook = userAccount == null ? null : db.TAccountBook.FirstOrDefault(c => c.FIDAB == userAccount.FIDAB && c.FIsValid == 1);
            if (accountBook == null)
            {
                context.Response.Write(Json.Get(new List<MessageJson> { new MessageJson { Key = "error", Value = Resources.WebText.InvalidEmailPW, ControlName = "txtEmail" } }));
                return;
            }

            HttpSessionState session = context.Session;
            session[SessionName.IDAB] = userAccount.FIDAB;
            session[SessionName.UserNO] = user.FNO;
            session[SessionName.UserName] = user.FLastName;
            if (!comm.IsWebSite())
            {
                session[SessionName.UserName] = Helper.getContainer().Resolve<UserService>().GetUser(userAccount.FIDAB, userAccount.FIDUser);
            }
            session[SessionName.IsAdmin] = userAccount.FIsAdmin;
            session[SessionName.IDUser] = userAccount.FIDUser;
            session[SessionName.CompanyName] = accountBook.FName;
            session[SessionName.CountryName] = comm.GetCountryName(accountBook.FCountry);
            var currency = Helper.getContainer().Resolve<CurrencyService>().GetSystemCurrency(userAccount.FIDAB);
            session[SessionName.CurrencyName] = currency == null ? "" : currency.Cur;
            session[SessionName.Email] = user.FEmail;
            var log = db.TOperate.Where(c => c.FIDAB == userAccount.FIDAB && c.FIDUser == userAccount.FIDUser && c.FType == "Login").OrderByDescending(c => c.FDate).FirstOrDefault();
            session[SessionName.LoginTime] = log == null ? DateTime.Now : log.FDate;
            db.AddToTOperate(new TOperate { FIDAB = userAccount.FIDAB, FIDUser = userAccount.FIDUser, FType = "Login", FDate = DateTime.Now, FDesc = "" });
            db.SaveChanges();
            session["IsShowPurchaseSoft"] = comm.IsShowPurchaseSoft();
            session["remainDay"] = comm.GetRemainDay();

            if (RequestHelper.GetString("Keep") == "yes")
            {
                foreach (var cookie in new[] { new HttpCookie("Keep", "yes"), new HttpCookie("IDAB", userAccount.FIDAB.ToString()), new HttpCookie("IDUser", userAccount.FIDUser.ToString()), new HttpCookie("Token", Helper.KeepToken(userAccount.FIDAB, userAccount.FIDUser, user.FPassword)) })
                {
                    cookie.Expires = DateTime.Now.AddDays(30);
                    context.Response.Cookies.Add(cookie);
                }
            }
            context.Response.Write(Json.Get(new List<MessageJson> { new MessageJson { Key = "url", Value = comm.GetIndexUrl(), ControlName = "" } }));
        }

        public bool IsReusable
        {
            get { return false; }
        }
    }
}
