using System.Linq;
using System.Web;
using System.Web.SessionState;
using Unity;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.CPA
{
    /// <summary>
    /// 保存 CPA 资料 (Ajax/Reseller/SaveInfor.ashx 的 CPA 版): 名称, 邮箱; 新密码须有旧密码及相同的确认
    /// </summary>
    public class SaveInfor : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            string oldPad = RequestHelper.GetString("txtOldPassword", "");
            string newPad = RequestHelper.GetString("txtNewPassword", "");
            string conPad = RequestHelper.GetString("txtConPassword", "");
            long CPAID = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDABCPA();
            Entities entity = new Entities();
            TAccountBookCPA cAB = entity.TAccountBookCPA.FirstOrDefault(c => c.FIDAB == CPAID);
            bool change = newPad != "" && conPad != "";
            string error = cAB == null ? Resources.InventoryText.MsgExistCPA
                : !change ? null
                : cAB.FPassword != oldPad ? Resources.InventoryText.MsgOldPasswordInvalid
                : newPad != conPad ? Resources.InventoryText.MsgRetypePasswordDifferent : null;
            if (error != null)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(error, "")));
                return;
            }
            if (change)
            {
                cAB.FPassword = newPad;
            }
            cAB.FName = RequestHelper.GetString("txtCompanyNO", "");
            cAB.FEmail = RequestHelper.GetString("txtEmail", "");
            entity.SaveChanges();
            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson(Resources.Messages.Success)));
        }

        public bool IsReusable
        {
            get { return false; }
        }
    }
}
