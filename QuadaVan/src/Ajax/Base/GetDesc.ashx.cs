/*
 * Handles a request that returns up to 20 distinct, non-empty descriptions already used under the
 * session's IDAB. They are written as JSON objects with a label field. When the request's type is
 * Quotation or PurchaseOrder, the descriptions come from TOrder rows of that order type. Any other
 * type reads TBill rows whose FBillType equals it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using System.Linq.Expressions;
using Unity;


namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// GetDesc 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetDesc : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            Entities dal = new Entities();
            var commoninfo = Helper.getContainer().Resolve<CommonInformation>();

            context.Response.ContentType = "text/plain";
            List<TAccount> cur;
            cur = dal.TAccount.ToList();

            long IDAB = commoninfo.GetSessionIDAB();
            // A missing type becomes "", which goes to the TBill branch unless it equals one of
            // the two order types.
            string type = RequestHelper.GetString("type", "");
            IEnumerable<DataJson> query;

            if (type == BusinessType.Quotation || type == BusinessType.PurchaseOrder)
            {
                // The later OrderByDescending replaces the earlier one as the primary sort, so
                // FNoOrder sets the order. Distinct collapses repeated descriptions into one
                // label.
                query = dal.TOrder.
                    Where(c => c.FIDAB == IDAB && c.FOrderType == type && c.FDesc != "").OrderByDescending(c => c.FDate).OrderByDescending(c => c.FNoOrder)
                        .Select(c => new DataJson() { label = c.FDesc }).Distinct();
            }
            else
            {
                query = dal.TBill.
                    Where(c => c.FIDAB == IDAB && c.FBillType == type && c.FDesc != "").OrderByDescending(c => c.FDate).OrderByDescending(c => c.FNoBill)
                        .Select(c => new DataJson() { label = c.FDesc }).Distinct();
            }

            // Caps the result; with 35 distinct descriptions, only the first 20 are returned.
            // Skip(0) skips nothing.
            var data = query.Skip(0).Take(20).ToList();
          
            context.Response.Write(Json.Get(data));
        }

        public bool IsReusable
        {
            get
            {
                // Returning false means each request gets a new handler instance.
                return false;
            }
        }
    }
}
