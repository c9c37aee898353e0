using System.Web;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 保存物料类别 (ID, Name)
    /// </summary>
    public class SaveCategory : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            ICategoryService service = Helper.getContainer().Resolve<CategoryService>();
            service.Save(new Category { IDAB = c.GetSessionIDAB(), IDCategory = RequestHelper.GetLong("ID", 0), Name = RequestHelper.GetString("Name", "") });
            context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/InvEdit.aspx")));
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
