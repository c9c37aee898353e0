/*
 * Deletes, in one transaction, every row tied to a given location bill ID within the session's
 * account book from three related tables, then reports success. The ID comes from parameter ID;
 * when it is missing or not positive nothing is deleted, but success is still returned.
 */
using System.Web;
using System.Web.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using System.Transactions;
using System.Linq;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// DeleteConLocationBill 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteConLocationBill : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            Entities _e = new Entities();
            ICommonInformation sv = 
                Helper.getContainer().Resolve<CommonInformation>();
            long IDAB, BillID;
            IDAB = sv.GetSessionIDAB();
            BillID = RequestHelper.GetLong("ID", 0);


            if (BillID > 0)
            {

                // The three deletions are only marked on the context and are sent together by the
                // single SaveChanges. If Complete is not reached, disposing the scope rolls them
                // back.
                using (TransactionScope _scope = new TransactionScope())
                {
                    // Each query is filtered by FIDAB as well as the bill ID, so rows of other
                    // account books sharing that ID are untouched.
                    var _TConsignLocation = _e.TConsignLocation.Where(c => c.FIDAB == IDAB && c.FIDBillLocation == BillID);
                    foreach (TConsignLocation item in _TConsignLocation)
                    {
                        _e.DeleteObject(item);
                    }

                    var _TConsignLocationTotal = _e.TConsignLocationTotal.Where(c => c.FIDAB == IDAB && c.FIDBillLocation == BillID);
                    foreach (TConsignLocationTotal item in _TConsignLocationTotal)
                    {
                        _e.DeleteObject(item);
                    }

                    var _TConsignLocationEntry = _e.TConsignLocationEntry.Where(c => c.FIDAB == IDAB && c.FIDBillLocation == BillID);
                    foreach (TConsignLocationEntry item in _TConsignLocationEntry)
                    {
                        _e.DeleteObject(item);
                    }

                    _e.SaveChanges();
                    _scope.Complete();
                }
            }

            // The same success reply is written whether or not any rows matched.
            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson("success")));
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
