using System;
using System.Web;
using System.Web.SessionState;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// 删除报价单 / 采购订单 (id, type = so / po), 回到其列表
    /// </summary>
    public class DeleteOrder : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            try
            {
                long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
                Helper.getContainer().Resolve<BillService>().DeleteOrder(IDAB, RequestHelper.GetLong("id", 0));
                string list = RequestHelper.GetString("type", "") == BusinessType.PurchaseOrder ? "Po" : "So";
                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Bill/List.aspx?type=" + list)));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(ex.Message, "")));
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
