using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Unity;
using System.Threading;
using System.Globalization;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteCategory : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            var entities = new Entities();
            var commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            //multi language
            string language = commonInformation.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);

            context.Response.ContentType = "text/plain";
            try
            {
                long IDAB = commonInformation.GetSessionIDAB();
                long id = RequestHelper.GetLong("ID");
                if (id > 0)
                {
                    //使用检测
                    var objInvCheck = entities.TInventory.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDCategory == id);
                    if (objInvCheck != null)
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.DeleteCategoryMsgUse, "")));
                        return;
                    }

                    var objBillCategory = entities.TBillCategoryEntry.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDCategory == id);
                    if (objBillCategory != null)
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.DeleteCategoryMsgUse, "")));
                        return;
                    }

                    //删除物料类别
                    TCategory objCategory = entities.TCategory.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDCategory == id);
                    entities.DeleteObject(objCategory);
                    entities.SaveChanges();
                }

                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/InvEdit.aspx")));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(new { state = JsonCallBackType.ErrorUnknow, message = ex.Message }));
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
