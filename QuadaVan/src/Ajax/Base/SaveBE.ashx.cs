using System;
using System.Linq;
using System.Web;
using Unity;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 保存客户/供应商/费用商 (type: -1 客户, 1 供应商, 2 费用商)
    /// </summary>
    public class SaveBE : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            try
            {
                Entities db = new Entities();
                ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
                long idAB = c.GetSessionIDAB();
                long id = RequestHelper.GetLong("IDBE", 0);
                short type = RequestHelper.GetShort("type", -1);
                string no = RequestHelper.GetString("NO", "").Trim();

                if (no == "")
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgEmptyNo, "NO")));
                    return;
                }
                if (db.TBusinessEntity.Any(c1 => c1.FIDAB == idAB && c1.FType == type && c1.FNO == no && c1.FIDBE != id))
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgRepeatNo, "NO")));
                    return;
                }

                TBusinessEntity be = db.TBusinessEntity.FirstOrDefault(c1 => c1.FIDAB == idAB && c1.FIDBE == id);
                if (be == null)
                {
                    be = new TBusinessEntity { FIDAB = idAB, FType = type };
                    db.AddToTBusinessEntity(be);
                }
                be.FNO = no;
                be.FName = RequestHelper.GetString("Name", "");
                be.FContact = RequestHelper.GetString("Contact", "");
                be.FTel = RequestHelper.GetString("Tel", "");
                be.FMobile = RequestHelper.GetString("Mobile", "");
                be.FFax = RequestHelper.GetString("Fax", "");
                be.FEmail = RequestHelper.GetString("Email", "");
                be.FCorrAddress = RequestHelper.GetString("CorrAddress", "");
                be.FCreditLimit = RequestHelper.GetInt("CreditLimit", 0);
                be.FCreditTerm = RequestHelper.GetInt("CreditTerm", 0);
                be.FIDReturnAccount = RequestHelper.GetLong("IDReturnAccount", be.FIDReturnAccount);
                db.SaveChanges();

                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/EditSalesCust.aspx?type=" + type)));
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
