using System;
using System.Collections;
using System.Linq;
using System.Web;
using Unity;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 尺寸列表 (jqGrid: "", 编号, 名称, ID)
    /// </summary>
    public class Sizes : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
            var rows = new Entities().TSize.Where(c => c.FIDAB == IDAB).OrderBy(c => c.FNO).ToList()
                .Select((s, i) => new JsonRow { id = (i + 1).ToString(), cell = new ArrayList { "", s.FNO, s.FName, s.FIDSize } }).ToList();
            context.Response.Write(Json.Get(new { page = 1, total = 1, records = rows.Count, rows = rows }));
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
    /// 保存尺寸 (ID, NO, Name)
    /// </summary>
    public class SaveSize : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            try
            {
                Entities db = new Entities();
                long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
                long id = RequestHelper.GetLong("ID", 0);
                TSize size = db.TSize.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDSize == id);
                if (size == null)
                {
                    size = new TSize { FIDAB = IDAB };
                    db.AddToTSize(size);
                }
                size.FNO = RequestHelper.GetString("NO", "");
                size.FName = RequestHelper.GetString("Name", "");
                db.SaveChanges();
                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/SizeEdit.aspx")));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(new { type = JsonCallBackType.ErrorUnknow, message = ex.Message }));
            }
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
