using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// Deletes an allocation by colour (ID): TBillColor and its entries
    /// </summary>
    public class DeleteColorBill : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            AllocationBill.Delete(context, (e, IDAB, ID) => new IEnumerable<object>[]
            {
                e.TBillColor.Where(c => c.FIDAB == IDAB && c.FIDBillColor == ID),
                e.TBillColorEntry.Where(c => c.FIDAB == IDAB && c.FIDBillColor == ID)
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
