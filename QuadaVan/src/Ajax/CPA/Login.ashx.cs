using System.Linq;
using System.Web;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.CPA
{
    /// <summary>
    /// CPA 登录 (Ajax/CPA/Login.ashx, TAccountBookCPA → Session[IDABCPA]) 及代理商登录 (Ajax/Reseller/Login.ashx,
    /// TAccountBookReseller → Session[IDABReseller]): 邮箱和密码, 仅限已确认的注册
    /// </summary>
    public class Login : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            string email = RequestHelper.GetString("txtEmail");
            bool reseller = context.Request.Path.Contains("/Reseller/");
            Entities db = new Entities();
            var book = reseller
                ? db.TAccountBookReseller.Where(c => c.FEmail == email && c.FIsValid == 1).Select(c => new { c.FIDAB, c.FPassword }).FirstOrDefault()
                : db.TAccountBookCPA.Where(c => c.FEmail == email && c.FIsValid == 1).Select(c => new { c.FIDAB, c.FPassword }).FirstOrDefault();
            if (book == null || book.FPassword != RequestHelper.GetString("txtPassword"))
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.WebText.InvalidEmailPW, "txtEmail")));
                return;
            }
            context.Session[reseller ? SessionName.IDABReseller : SessionName.IDABCPA] = book.FIDAB;
            context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + (reseller ? "Reseller/Index.aspx" : "CPA/PO.aspx"))));
        }

        public bool IsReusable
        {
            get { return false; }
        }
    }
}
