using System.Linq;
using System.Web;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Validation;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 保存系统设置: 财政年度开始日期 (StartDay, StartMonth, StartYear) 与公司资料
    /// </summary>
    public class SaveSystem : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            ISystemProfileService systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            IAccountBookService accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            long IDAB = c.GetSessionIDAB();
            foreach (string key in new[] { "StartDay", "StartMonth", "StartYear" })
            {
                ValidationStateDictionary validationState;
                SystemProfile newSystemProfile;
                systemProfileService.SaveSystemProfile(new SystemProfile { IDAB = IDAB, SystemType = BusinessType.Base, Key = key, Value = RequestHelper.GetString(key, "") },
                    out validationState, out newSystemProfile);
                if (!validationState.IsValid)
                {
                    context.Response.Write(Json.Get(validationState.Values.SelectMany(s => s.Errors)
                        .Select(e => new MessageJson { Key = "error", Value = e.Value, ControlName = e.Key }).ToList()));
                    return;
                }
            }
            AccountBook book = accountBookService.GetAccountBookByIDAB(IDAB);
            book.Name = RequestHelper.GetString("Name", book.Name);
            book.Address = RequestHelper.GetString("Address", "");
            book.Contact = RequestHelper.GetString("Contact", "");
            book.ContactNO = RequestHelper.GetString("ContactNO", "");
            book.Fax = RequestHelper.GetString("Fax", "");
            book.Email = RequestHelper.GetString("Email", book.Email);
            book.WebSite = RequestHelper.GetString("WebSite", "");
            book.Industry = RequestHelper.GetString("Industry", "");
            book.Logo = RequestHelper.GetString("Logo", "");
            accountBookService.Save(book);
            context.Session[SessionName.CompanyName] = book.Name;
            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson(Resources.Messages.Success)));
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
