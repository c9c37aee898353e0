using System.Linq;
using System.Web;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 科目组列表 (DataJson: id, label = 编号 名称)
    /// </summary>
    public class Groups : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            IAccountLevelService service = Helper.getContainer().Resolve<AccountLevelService>();
            context.Response.Write(Json.Get(service.GetList(c.GetSessionIDAB()).OrderBy(l => l.NO)
                .Select(l => new DataJson { id = l.IDAccountLevel, label = l.NO + " " + l.Name, value = l.Name, tag = l.IDAccountLevel.ToString(), NO = l.NO })));
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 保存科目组 (ID, NO, Name)
    /// </summary>
    public class SaveGroup : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            IAccountLevelService service = Helper.getContainer().Resolve<AccountLevelService>();
            service.Save(new AccountLevel
            {
                IDAB = c.GetSessionIDAB(),
                IDAccountLevel = RequestHelper.GetLong("ID", 0),
                NO = RequestHelper.GetString("NO", ""),
                Name = RequestHelper.GetString("Name", "")
            });
            context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/AccountEdit.aspx")));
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
