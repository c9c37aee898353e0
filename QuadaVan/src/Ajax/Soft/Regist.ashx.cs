using System.Linq;
using System.Web;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Soft
{
    /// <summary>
    /// 安装版新建公司 (Soft/Regist.aspx): 管理员密码 (TInfor Password) 正确时同网上注册 (Ajax/Main/Register) 建立公司与其管理员,
    /// 邮件中的链接 (Main/CompleteRegist) 完成注册并登录
    /// </summary>
    public class Regist : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            string password = RequestHelper.GetString("pwd", "");

            Entities db = new Entities();
            if (!db.TInfor.Where(c => c.FKey == SystemInforHelper.PasswoarKey).AsEnumerable().Any(c => SystemInforHelper.IsPassword(c.FValue, password)))
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgInvalidPassword, "")));
                return;
            }
            new QuadaVan.Ajax.Main.Register().ProcessRequest(context);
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
