using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Base
{
    /// <summary>
    /// 期初余额: 科目 (Ajax/Base/AccountBalance.ashx) 与客户 (type -1)、供应商 (1)、费用商 (2) 的期初单据 (FIsBalance = 1)
    /// </summary>
    public class BalanceBE : BasePage
    {
        protected short type;
        protected List<KeyValuePair<TBill, TBusinessEntity>> Bills;

        protected void Page_Load(object sender, EventArgs e)
        {
            long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
            type = RequestHelper.GetShort("type", -1);
            Entities db = new Entities();
            Bills = (from b in db.TBill
                     join be in db.TBusinessEntity on b.FIDBE equals be.FIDBE
                     where b.FIDAB == IDAB && b.FIsBalance == 1 && be.FType == type
                     orderby be.FNO, b.FDate
                     select new { b, be }).ToList().Select(c => new KeyValuePair<TBill, TBusinessEntity>(c.b, c.be)).ToList();
        }
    }

    /// <summary>
    /// 期初存货: 期初单据的物料行 (FIsBalance = 1)
    /// </summary>
    public class BalanceInv : BasePage
    {
        protected List<KeyValuePair<TBillEntryInv, TInventory>> Entries;

        protected void Page_Load(object sender, EventArgs e)
        {
            long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
            Entities db = new Entities();
            Entries = (from i in db.TBillEntryInv
                       join inv in db.TInventory on i.FIDInv equals inv.FIDInv
                       where i.FIDAB == IDAB && i.FIsBalance == 1
                       orderby inv.FNO
                       select new { i, inv }).ToList().Select(c => new KeyValuePair<TBillEntryInv, TInventory>(c.i, c.inv)).ToList();
        }
    }
}
