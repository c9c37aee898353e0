using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Services;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// The list of allocations by size (TBillSize)
    /// </summary>
    public class GetBillListSize : AllocationBillList
    {
        protected override IList<Bill> GetList(IBillService billService, QueryKeyBillList query, out QueryKeyBillList queryKey)
        {
            return billService.GetBillSizeList(query, out queryKey);
        }
    }
}
