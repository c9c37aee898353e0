/*
 * Deletes one size bill, both its header rows and its entry rows, scoped to the IDAB value taken
 * from the session, inside a single transaction. It then writes a success JSON reply.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;
using System.Transactions;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// DeleteSizeBill 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteSizeBill : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            Zero.DatabaseProvider.Entities bd = new Zero.DatabaseProvider.Entities();
            // IDAB is resolved from the session through the Unity container; both queries filter
            // on it, so only rows whose FIDAB matches are deleted.
            long LoginInMassage = Zero.WebHelper.Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>().GetSessionIDAB();

            long IDAB = LoginInMassage;
            // ID defaults to 0 when absent, which skips deletion.
            long BillID = Zero.WebHelper.RequestHelper.GetLong("ID", 0);
            if (BillID > 0)
            {
                // Header and entry deletions commit together; if Complete is not reached,
                // disposing the scope rolls both back.
                using (var Scope = new TransactionScope()) 
                {
                    var TBillSize = bd.TBillSize.Where(c => c.FIDAB == IDAB && c.FIDBillSize == BillID);
                    foreach (var a in TBillSize) 
                    { bd.DeleteObject(a); }

                    var TBillSizeEntry = bd.TBillSizeEntry.Where(c => c.FIDAB == IDAB && c.FIDBillSize == BillID);
                    foreach (var a in TBillSizeEntry) 
                    { bd.DeleteObject(a); }
                    // DeleteObject only marks rows; SaveChanges sends the deletes.
                    bd.SaveChanges();
                    Scope.Complete();
                }
            }
            // Success is written even when ID was missing or no rows matched.
            context.Response.Write(Zero.WebHelper.Json.Get(Zero.Core.Infrastructure.JsonHelper.GetSuccessJson("success")));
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
