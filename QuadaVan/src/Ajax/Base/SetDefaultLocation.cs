/*
 * Sets the location ID of one inventory item in the session's account set, using InvID and IDLoca
 * from the request. If no item matches, nothing is changed and success JSON is still written. Any
 * exception becomes an unknown-error JSON with its message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Unity;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// SetDefaultLocation 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SetDefaultLocation : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            try
            {
                Entities entity = new Entities();
                ICommonInformation service = Helper.getContainer().Resolve<CommonInformation>();

                long IDAB = service.GetSessionIDAB();
                long InvID = RequestHelper.GetLong("InvID", 0);
                // IDLoca defaults to 0 when absent and is stored without a range check, so a
                // request without it sets FIDLocation to 0.
                long Locationid = RequestHelper.GetLong("IDLoca", 0);

                // Matching on both InvID and IDAB means only an item of the caller's own account
                // set can be changed.
                var tinventory = entity.TInventory.FirstOrDefault(c => c.FIDInv == InvID && c.FIDAB == IDAB);

                if (tinventory != null)
                {
                    tinventory.FIDLocation = Locationid;
                    entity.SaveChanges();
                }

                
                context.Response.Write(Json.Get(JsonHelper.GetSuccessJson("")));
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
                // False, so each request gets its own handler instance.
                return false;
            }
        }
    }
}
