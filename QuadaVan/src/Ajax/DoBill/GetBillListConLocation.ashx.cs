using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Services;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// The list of allocations by consignment location (TConsignLocation)
    /// </summary>
    public class GetBillListConLocation : AllocationBillList
    {
        protected override IList<Bill> GetList(IBillService billService, QueryKeyBillList query, out QueryKeyBillList queryKey)
        {
            return billService.GetBillConLocationList(query, out queryKey);
        }
    }
}
