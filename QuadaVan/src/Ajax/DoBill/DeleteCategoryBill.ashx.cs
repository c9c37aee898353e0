using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// Deletes an allocation by category (ID): TBillCategory, its entries and totals
    /// </summary>
    public class DeleteCategoryBill : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            AllocationBill.Delete(context, (e, IDAB, ID) => new IEnumerable<object>[]
            {
                e.TBillCategory.Where(c => c.FIDAB == IDAB && c.FIDBillCategory == ID),
                e.TBillCategoryEntry.Where(c => c.FIDAB == IDAB && c.FIDBillCategory == ID),
                e.TBillCategoryTotal.Where(c => c.FIDAB == IDAB && c.FIDBillCategory == ID)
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
