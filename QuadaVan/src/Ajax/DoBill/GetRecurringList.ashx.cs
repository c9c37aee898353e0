using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// 周期单据列表 (参数同 GetBillList): [NoBill, RecurringDesc, Weekly/Monthly, Start, End, IDBill]; 订单的见 GetOrderRecurringList
    /// </summary>
    public class GetRecurringList : GetBillList
    {
        protected override IEnumerable<JsonRow> Rows(QueryKeyBillList qb, out QueryKeyBillList qbOld)
        {
            return billService.GetRecurringList(qb, out qbOld).Select(c => new JsonRow { id = c.IDBill.ToString(), cell = new ArrayList { c.NoBill, c.RecurringDesc,
                c.Frequency == "weekly" ? Resources.InventoryText.Weekly : Resources.InventoryText.Monthly, c.Start.ToShortDateString(), c.End.ToShortDateString(), c.IDBill } });
        }
    }
}
