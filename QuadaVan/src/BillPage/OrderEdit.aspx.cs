using System;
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
    // 报价单 / 采购订单 (type = so / po, ID, oper = duplicate): 模型同 InvoiceGeneral, 分录与存货明细放入订单的 Session
    public partial class OrderEdit : BasePage
    {
        protected BillModel Model = new BillModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IBillService billService = Helper.getContainer().Resolve<BillService>();
            ICurrencyService currencyService = Helper.getContainer().Resolve<CurrencyService>();
            long IDAB = commonInformation.GetSessionIDAB();
            bool sales = RequestHelper.GetString("type", BusinessType.Quotation) != BusinessType.PurchaseOrder;
            string GST;
            decimal GSTRate;
            Model.BusinessType = sales ? BusinessType.Quotation : BusinessType.PurchaseOrder;
            Model.BillTitle = sales ? Resources.WebText.Quotation : Resources.WebText.PurchaseOrder;
            Model.NoLabel = sales ? Resources.WebText.QuotationNo : Resources.WebText.PurchaseOrderNo;
            Model.BELabel = sales ? "Customer" : "Supplier";
            Model.Operate = RequestHelper.GetString("oper", "");
            Model.IDAcctCredit = commonInformation.GetDefaultAccountID(IDAB, sales ? AccountNature.Revenue : AccountNature.COGS);
            Model.IDInvDefault = commonInformation.GetDefaultInventoryID(IDAB);
            Model.AccountDropDownList = Helper.getContainer().Resolve<AccountService>().GetAccountsString(IDAB);
            Model.SalesmanDropDownList = Helper.getContainer().Resolve<EmployeeService>().GetEmployeeString(IDAB);
            Model.EmployeeLabel = sales ? Resources.WebText.Salesman : Resources.WebText.Purchaser;
            Model.InventoryDropDownList = Helper.getContainer().Resolve<InventoryService>().GetInventoriesString(IDAB);
            commonInformation.GetGST(IDAB, out GST, out GSTRate);
            Model.GST = commonInformation.GetGSTName(IDAB, Model.BusinessType, GST);
            Model.GSTRate = Model.GST == "" ? 0 : GSTRate;
            Model.Currency = currencyService.GetSystemCurrency(IDAB).Cur;
            Model.Rate = 1;
            Model.Date = DateTime.Now;
            Model.End = Model.Date;
            Model.Frequency = "monthly";
            Model.Desc = "";
            Model.BEName = "";
            Model.RecurringDesc = "";
            Order order = RequestHelper.GetLong("ID", 0) > 0 ? billService.GetOrderById(IDAB, RequestHelper.GetLong("ID", 0)) : null;
            commonInformation.SetOrderAccountEntries(Model.BusinessType, order == null ? null : order.AccountEntries);
            commonInformation.SetOrderInventoryEntries(Model.BusinessType, order == null ? null : order.InventoryEntries);
            if (order != null)
            {
                Model.IDBill = Model.Operate == "duplicate" ? 0 : order.IDOrder;
                Model.NO = order.NoOrder;
                Model.Date = order.Date;
                Model.BEName = order.BEName;
                Model.Currency = order.Cur;
                Model.Rate = order.Rate;
                Model.GSTRate = order.TaxRate;
                Model.Desc = order.Desc;
                Model.CreditTerm = order.CreditTerm;
                Model.IDEmp = order.IDEmp;
                Model.IDProj = order.IDProj;
                Model.EntryID = (int)order.AccountEntries.Select(c => c.EntryID).DefaultIfEmpty().Max();
                Model.EntryIDInv = (int)order.InventoryEntries.Select(c => c.EntryID).DefaultIfEmpty().Max();
                Model.IsRecurring = (short)order.IsRecurring;
                Model.RecurringDesc = order.RecurringDesc;
                Model.Frequency = order.Frequency;
                Model.End = order.End <= new DateTime(1900, 1, 1) ? order.Date : order.End;
            }
            if (Model.IDBill == 0)
            {
                SystemProfile profile = Helper.getContainer().Resolve<SystemProfileService>().GetSystemProfile(IDAB, Model.BusinessType, BusinessItem.LastNo);
                Model.NO = profile == null ? "" : profile.Value;
            }
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            ((Label)Page.Master.FindControl("lbTitle")).Text = Model.BillTitle;
        }
    }
}
