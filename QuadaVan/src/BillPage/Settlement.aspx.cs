using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.BillPage
{
    // 收款 / 付款 (type = recpt, pay, payexp): 往来单位 (IDBE) 未结清的单据及其可退的存货, 结清部分或全部
    public partial class Settlement : BasePage
    {
        protected SettleModel Model = new SettleModel();
        protected IList<Bill> OpenBills = new List<Bill>();
        protected Dictionary<long, IList<BillEntryInv>> Returnable = new Dictionary<long, IList<BillEntryInv>>();
        // 编辑时本单对各单据的收付款 (pay_) 及各存货行的退回数量 (ret_): 原样再存, 不变
        protected Dictionary<long, decimal> Paid = new Dictionary<long, decimal>(), Returned = new Dictionary<long, decimal>();

        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IBillService billService = Helper.getContainer().Resolve<BillService>();
            ICurrencyService currencyService = Helper.getContainer().Resolve<CurrencyService>();
            long IDAB = commonInformation.GetSessionIDAB();
            Model.BusinessType = RequestHelper.GetString("type", BusinessType.Receipt);
            Model.BillTitle = Model.BusinessType == BusinessType.Receipt ? Resources.WebText.Receipt : Resources.WebText.Payment;
            Model.BELabel = Model.BusinessType == BusinessType.Receipt ? "Customer" : Model.BusinessType == BusinessType.Payment ? "Supplier" : "Vendor";
            Model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            Model.Currency = Model.SysCurrency;
            Model.Rate = 1;
            Model.Date = DateTime.Now;
            Model.IDBE = RequestHelper.GetLong("IDBE", 0);
            Model.IDCash = commonInformation.GetDefaultAccountID(IDAB, AccountNature.Cash);
            Model.AccountDropDownList = Helper.getContainer().Resolve<AccountService>().GetAccountsString(IDAB);
            SystemProfile profile = Helper.getContainer().Resolve<SystemProfileService>().GetSystemProfile(IDAB, Model.BusinessType, BusinessItem.LastNo);
            Model.NO = profile == null ? "" : profile.Value;
            Bill bill = billService.GetBillById(IDAB, RequestHelper.GetLong("ID", 0));
            if (bill != null && bill.IDBill > 0)
            {
                Model.IDBill = bill.IDBill;
                Model.IDBE = bill.IDBE;
                Model.NO = bill.NoBill;
                Model.Date = bill.Date;
                Model.Desc = bill.Desc;
                Model.Currency = bill.Cur;
                Model.Rate = bill.Rate;
                Model.IDCash = bill.AccountEntries.Where(c => c.EntryType == EntryType.Settle).Select(c => c.IDAcct).FirstOrDefault();
                short payDC = Model.BusinessType == BusinessType.Receipt ? EntryDC.Credit : EntryDC.Debit;
                Paid = bill.AccountEntries.Where(c => c.EntryType == EntryType.Common && c.IDSettle > 0 && c.DC == payDC).GroupBy(c => c.IDSettle).ToDictionary(g => g.Key, g => g.Sum(c => c.Amount));
                Returned = bill.InventoryEntries.GroupBy(c => c.ReturnEntryID).ToDictionary(g => g.Key, g => g.Sum(c => c.Qty));
            }
            if (Model.IDBE > 0)
            {
                BusinessEntity be = Helper.getContainer().Resolve<BusinessEntityService>().GetBusinessEntity(IDAB, Model.IDBE);
                Model.BEName = be == null ? "" : be.NO + " " + be.Name;
                OpenBills = billService.GetBillReturnable(new QueryKeyBillSettlement { IDAB = IDAB, IDBE = Model.IDBE, IDBill = Model.IDBill, SettleType = Model.BusinessType, Cur = Model.Currency });
                foreach (Bill open in OpenBills)
                {
                    Returnable[open.IDBill] = billService.GetBillEntryInvReturnable(IDAB, open.IDBill);
                }
            }
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            ((Label)Page.Master.FindControl("lbTitle")).Text = Model.BillTitle;
        }
    }
}
