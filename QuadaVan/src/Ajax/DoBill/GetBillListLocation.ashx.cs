using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Services;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// The list of allocations by location (TBillLocation)
    /// </summary>
    public class GetBillListLocation : AllocationBillList
    {
        protected override IList<Bill> GetList(IBillService billService, QueryKeyBillList query, out QueryKeyBillList queryKey)
        {
            return billService.GetBillLocationList(query, out queryKey);
        }
    }
}
