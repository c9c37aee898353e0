/*
 * Deletes one account level (group) for the session's account book and answers with JSON. The
 * handler sets the thread language from the stored setting and reads ID. It refuses the delete
 * while any TAccount in the same book still points at that level. Otherwise it removes the
 * TAccountLevel row and saves, then always sends a URL reply leading to Base/AccountEdit.aspx.
 */
using System;
using System.Linq;
using System.Threading;
using System.Globalization;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;

using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteGroup : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            Entities db = new Entities();
            Zero.WebHelper.ICommonInformation commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            var language = commonInformation.GetLanguage();
            // Both cultures are set so that the Resources text in the in-use error reply comes out
            // in the user's language.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            context.Response.ContentType = "text/plain";

            try
            {
                var idab = commonInformation.GetSessionIDAB();
                var id = RequestHelper.GetLong("ID", 0);
                // An ID of zero or below skips deletion but still gets the redirect reply; this
                // includes a missing value, which RequestHelper reads as the default 0.
                if (id > 0)
                {
                    // Only existence matters here: one matching account in the same book is enough
                    // to block the delete and return the in-use message.
                    var count = db.TAccount.FirstOrDefault(c => c.FIDAB == idab && c.FIDAccountLevel == id);
                    if (count != null)
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.DeleteGroupMsgUse, "")));
                        return;
                    }
                    var a = db.TAccountLevel.FirstOrDefault(c => c.FIDAB == idab && c.FIDAccountLevel == id);
                    db.DeleteObject(a);
                    db.SaveChanges();
                }
                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/AccountEdit.aspx")));

            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(new
                {
                    type = JsonCallBackType.ErrorUnknow,
                    value = ex.Message
                }));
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
