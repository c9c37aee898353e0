using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// Deletes an allocation by location (ID): TBillLocation, its entries and totals
    /// </summary>
    public class DeleteLocationBill : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            AllocationBill.Delete(context, (e, IDAB, ID) => new IEnumerable<object>[]
            {
                e.TBillLocation.Where(c => c.FIDAB == IDAB && c.FIDBillLocation == ID),
                e.TBillLocationEntry.Where(c => c.FIDAB == IDAB && c.FIDBillLocation == ID),
                e.TBillLocationTotal.Where(c => c.FIDAB == IDAB && c.FIDBillLocation == ID)
            });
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
