/*
 * Deletes a storage location that belongs to the session's account, but only when no inventory
 * item or bill location entry refers to it. If one does, the handler answers with an "in use"
 * error instead. Every reply is JSON text: on success, a URL back to the inventory edit page; on
 * failure, an error message.
 */
using Zero.DatabaseProvider;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Linq;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Globalization;
using System.Threading;
using Unity;
using Newtonsoft.Json;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using Resources;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteLocation : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            Entities db = new Entities();
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            string lag = c.GetLanguage();
            // Both the culture and the UI culture follow the session language, so the localized
            // InventoryText message comes back in that language.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lag);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lag);

            context.Response.ContentType = "text/plain";

            try
            {
                long idAB = c.GetSessionIDAB();
                long id = RequestHelper.GetLong("ID", 0);

                // A missing or zero ID skips the checks and the deletion but still returns the
                // redirect URL.
                if (id > 0)
                {
                    // Each lookup filters by FIDAB as well as by location ID, so only rows of the
                    // session's account count as references.
                    TInventory inv = db.TInventory.Where(c1 => c1.FIDAB == idAB && c1.FIDLocation == id).FirstOrDefault();

                    if (inv != null)
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(InventoryText.DeleteLocationMsgUse, "")));
                        return;
                    }

                    // This is the second reference check: a location used on any bill entry is
                    // refused with the same message.
                    TBillLocationEntry bci = db.TBillLocationEntry.Where(c1 => c1.FIDAB == idAB && c1.FIDLocation == id).FirstOrDefault();

                    if (bci != null)
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(InventoryText.DeleteLocationMsgUse, "")));
                        return;
                    }

                    TLocation l = db.TLocation.Where(c1 => c1.FIDAB == idAB && c1.FIDLocation == id).FirstOrDefault();
                    db.DeleteObject(l);
                    db.SaveChanges();
                }

                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/InvEdit.aspx")));
            }
            catch (Exception ex)
            {
                // Any exception, including a database failure, is reported as an unknown-error
                // action that carries the exception text.
                context.Response.Write(Json.Get(new { Action = JsonCallBackType.ErrorUnknow, Value = ex.Message }));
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
