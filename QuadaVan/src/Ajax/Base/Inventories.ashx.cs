using System;
using System.Collections;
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
    /// 物料列表 (page, rows, no; jqGrid: "", 编号, 名称, 规格, 单位, 类别ID, 仓库ID, ID)
    /// </summary>
    public class Inventories : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            IInventoryService service = Helper.getContainer().Resolve<InventoryService>();
            int page = RequestHelper.GetInt("page", 1);
            int size = RequestHelper.GetInt("rows", 10);
            string no = RequestHelper.GetString("no", "");
            var list = service.GetInventories(c.GetSessionIDAB()).Where(i => i.NO.Contains(no) || i.Name.Contains(no)).OrderBy(i => i.NO).ToList();
            var rows = list.Skip((page - 1) * size).Take(size)
                .Select((i, n) => new JsonRow { id = (n + 1).ToString(), cell = new ArrayList { "", i.NO, i.Name, i.Spec, i.Unit, i.IDCategory, i.IDLocation, i.IDInv } }).ToList();
            context.Response.Write(Json.Get(new { page = page, total = (int)Math.Ceiling((double)list.Count / size), records = list.Count, rows = rows }));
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
    /// 保存物料 (IDInv, NO, Name, Spec, Unit, IDCategory, IDLocation, IDColor, IDSize)
    /// </summary>
    public class SaveInventory : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            IInventoryService service = Helper.getContainer().Resolve<InventoryService>();
            string no = RequestHelper.GetString("NO", "").Trim();
            if (no == "")
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgEmptyNo, "NO")));
                return;
            }
            service.Save(new Inventory
            {
                IDAB = c.GetSessionIDAB(),
                IDInv = RequestHelper.GetLong("IDInv", 0),
                NO = no,
                Name = RequestHelper.GetString("Name", ""),
                Spec = RequestHelper.GetString("Spec", ""),
                Unit = RequestHelper.GetString("Unit", ""),
                IDCategory = RequestHelper.GetLong("IDCategory", 0),
                IDLocation = RequestHelper.GetLong("IDLocation", 0),
                IDColor = RequestHelper.GetLong("IDColor", 0),
                IDSize = RequestHelper.GetLong("IDSize", 0)
            });
            context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/InvList.aspx")));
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
