/*
 * Deletes one size record of the session's account set, but only when no inventory item and no
 * size bill entry still refers to that size. The thread culture is set from the service's language
 * first, so the InventoryText messages come out in that language. If the ID is missing or zero,
 * nothing is deleted. When no earlier check has written an error, it replies with JSON holding the
 * URL of Base/InvEdit.aspx. Any exception becomes an unknown-error JSON with the exception
 * message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Unity;
using Resources;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;


namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// DeleteSize 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteSize : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            Entities entity = new Entities();
            ICommonInformation service = Helper.getContainer().Resolve<CommonInformation>();

            string Language = service.GetLanguage();
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Language);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Language);

            context.Response.ContentType = "text/plain";

            try
            {
                // IDAB limits every query below to the current session's account set. ID defaults
                // to 0 when absent, which skips the delete but still sends the redirect JSON.
                long IDAB = service.GetSessionIDAB();
                long id = RequestHelper.GetLong("ID", 0);

                if (id > 0)
                {
                    // 判斷是否有用到這個尺吋的料號 在刪除
                    var tinventory = entity.TInventory.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDSize == id);

                    if (tinventory != null)
                    {
                        // Both in-use checks send the same message and return before anything is
                        // deleted.
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(InventoryText.DeleteSizeMsgUse, "")));
                        return;
                    }



                    // 判斷是否有用到這個尺吋的reference
                    var tbilllocaitonentry = entity.TBillSizeEntry.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDSize == id);

                    if (tbilllocaitonentry != null)
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(InventoryText.DeleteSizeMsgUse, "")));
                        return;
                    }



                    // Both reference checks have passed, so the size row with this ID in this
                    // account set is removed and SaveChanges commits the delete.
                    var tlocation = entity.TSize.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDSize == id);
                    entity.DeleteObject(tlocation);

                    entity.SaveChanges();

                }

                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/InvEdit.aspx")));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(new { success = JsonCallBackType.ErrorUnknow, message = ex.Message }));
            }

        }

        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
    }
}
