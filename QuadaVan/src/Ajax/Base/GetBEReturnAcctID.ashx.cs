/*
 * Handles a request that returns the return account of a business entity. It reads IDBE from the
 * request and looks up that entity under the session's IDAB. If the entity exists and its
 * FIDReturnAccount matches an account under the same IDAB, it writes JSON with the account's ID
 * and display text. Otherwise it writes an error JSON.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Resources;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetBEReturnAcctID : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            Entities dal = new Entities();

            var commoninfo = Helper.getContainer().Resolve<CommonInformation>();

            // A missing IDBE falls back to 0L.
            var idbe = RequestHelper.GetLong("IDBE", 0L);

            context.Response.ContentType = "text/plain";
            List<JsonRow> data = new List<JsonRow>();

            long IDAB = commoninfo.GetSessionIDAB();

            // Both lookups filter on the session IDAB, so an entity or account stored under
            // another IDAB is treated as not found.
            var be = dal.TBusinessEntity.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBE == idbe); 
            
            if (be != null)
            {
                var acct = dal.TAccount.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDAcct == be.FIDReturnAccount);
                if (acct != null)
                {
                    // Text joins FNO and FName with a space; FNO "1001" and FName "Cash" give
                    // "1001 Cash". The return skips the error write below.
                    context.Response.Write(Json.Get(new { Data = new { ID = acct.FIDAcct, Text = acct.FNO + " " + acct.FName } }));
                    return;
                }
                
            }
            // Reached when either the entity or its return account is missing.
            context.Response.Write(Json.Get(JsonHelper.GetErrorJson(InventoryText.MsgEmptyRetunAcct, "")));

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
