/*
 * Prepares the general voucher edit page. Page_Load resolves the services from the Unity
 * container, and InvEdit builds a BillModel. That model either mirrors an existing bill picked by
 * the ID query value or starts a blank voucher. InvEdit also loads or resets the account and
 * inventory entries kept through CommonInformation for this business type, so the entry grids
 * start from the bill's lines or empty. Page_Load then adds CommonInformation's start and end
 * dates and sets the master page title. The oper value "duplicate" copies an existing bill under
 * the next number.
 */
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.BillPage
{
    public partial class AccountingEdit : BasePage
    {
        private IAccountService accountService;
        private ISystemProfileService systemProfileService;
        private ICommonInformation commonInformation;
        private ICurrencyService currencyService;
        private IBillService billService;
        private IInventoryService inventoryService;
        /// <summary>
        /// Initialised so it is never null, but Page_Load replaces it with the result of InvEdit.
        /// </summary>
        protected BillModel Model = new BillModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            billService = Helper.getContainer().Resolve<BillService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            inventoryService = Helper.getContainer().Resolve<InventoryService>();
            var type = RequestHelper.GetString("type", BusinessType.QTVoucher);
            // InvEdit uses every service field, so it must run after all the Resolve calls above.
            Model = InvEdit();
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            // The master page must contain a Label named lbTitle; if it does not, FindControl
            // yields null and setting Text throws.
            var lbTitle = (Label)Page.Master.FindControl("lbTitle");
            lbTitle.Text = Model.BillTitle;
        }

        public BillModel InvEdit()
        {
            var model = new BillModel();
            model.Operate = RequestHelper.GetString("oper", "");
            var ID = 0L;
            var IDAB = commonInformation.GetSessionIDAB();
            Bill bill = null;
            var GST = "";
            var GSTRate = 0.0M;
            model.IDAcctCredit = 0L;
            model.IDAcctDebit = 0L;
            model.BillTitle = Resources.WebText.AIOS;
            model.BusinessType = BusinessType.QTVoucher;
            model.BELabel = "Customer";
            model.BEURL = RequestHelper.GetPath() + "Ajax/DDLData/AccountGeneral.ashx";
            model.NoLabel = Resources.WebText.TransactionNo;
            model.EmployeeLabel = Resources.WebText.Salesman;
            model.BEOrderNOLabel = Resources.WebText.CustomerPONo;
            model.OrderNOLabel = Resources.WebText.QuotationNo;
            model.DeliveryNOLabel = Resources.WebText.DeliveryNoteNo;
            model.PackingListNOLabel = Resources.WebText.PackingListNo;


            // Defaults for a new voucher: the Cash account on the debit side, Revenue on the
            // credit side, plus the account's default inventory item. Access flags come from the
            // QTVoucher object.
            model.IDAcctCredit = commonInformation.GetDefaultAccountID(IDAB, AccountNature.Revenue);
            model.IDAcctDebit = commonInformation.GetDefaultAccountID(IDAB, AccountNature.Cash);
            model.IDInvDefault = commonInformation.GetDefaultInventoryID(IDAB);
            model.NameInvDefault = commonInformation.GetDefaultInventoryName(IDAB);
            model.NameAcctDebit = commonInformation.GetDefaultAccountName(IDAB, AccountNature.Cash);
            model.NameAcctCredit = commonInformation.GetDefaultAccountName(IDAB, AccountNature.Revenue);
            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "QTVoucher", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "QTVoucher", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "QTVoucher", "Delete");

            // A missing, non-numeric, zero or negative ID skips the lookup and resets the stored
            // account and inventory entries for this business type to null.
            if (long.TryParse(Request["ID"], out ID) && ID > 0)
            {
                bill = billService.GetBillById(IDAB, ID);
            }
            else
            {
                commonInformation.SetAccountEntries(model.BusinessType, null);
                commonInformation.SetInventoryEntries(model.BusinessType, null);

            }
            // GetGST yields the account's tax code and rate. When GetGSTName returns an empty name
            // for this business type, the rate is forced to 0. Only new vouchers use this rate; an
            // existing bill keeps its own TaxRate.
            commonInformation.GetGST(IDAB, out GST, out GSTRate);
            model.GST = commonInformation.GetGSTName(IDAB, model.BusinessType, GST);
            if (model.GST == "")
            {
                GSTRate = 0M;
            }
            model.Currencies = currencyService.GetCurrencies(IDAB).ToList();
            model.AccountDropDownList = accountService.GetAccountsString(IDAB);
            model.SalesmanDropDownList = Helper.getContainer().Resolve<EmployeeService>().GetEmployeeString(IDAB);
            model.InventoryDropDownList = inventoryService.GetInventoriesString(IDAB);
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            // bill is also null when an ID was given but GetBillById found nothing, so that case
            // falls through to the new-voucher branch.
            if (bill != null)
            {
                commonInformation.SetAccountEntries(model.BusinessType, bill.AccountEntries);
                commonInformation.SetInventoryEntries(model.BusinessType, bill.InventoryEntries);
                model.BalanceAmount = bill.Amount;
                model.IDBE = bill.IDAcctBalance;
                model.Currency = bill.Cur;
                model.Rate = bill.Rate;
                model.GSTRate = bill.TaxRate;
                // Duplicating keeps the bill's lines and fields but zeroes IDBill as for a new
                // voucher. The number comes from the LastNo profile, and NO stays unset when no
                // such profile exists.
                if (model.Operate == "duplicate")
                {
                    model.IDBill = 0;
                    var DuplicateSystemProfile = systemProfileService.GetSystemProfile(IDAB, model.BusinessType, BusinessItem.LastNo);
                    if (DuplicateSystemProfile != null)
                    {
                        model.NO = DuplicateSystemProfile.Value;
                    }
                }
                else
                {
                    model.NO = bill.NoBill;
                    model.IDBill = bill.IDBill;
                }
                // The display name joins the account number and name with a space; for example, NO
                // "1200" and Name "Debtors" give "1200 Debtors". It stays unset when the bill has
                // no balance account or the lookup returns nothing.
                if (bill.IDAcctBalance > 0)
                {
                    var balanceAccount = accountService.GetAccount(IDAB, bill.IDAcctBalance);
                    if (balanceAccount != null)
                    {
                        model.BEName = balanceAccount.NO + " " + balanceAccount.Name;
                    }
                }
                model.ProjName = bill.ProjName;
                model.EmpName = bill.EmpName;
                model.Desc = bill.Desc;
                model.Date = bill.Date;
                model.CreditTerm = bill.CreditTerm;
                // EntryID is the highest account entry id, while EntryIDInv is the count of
                // inventory entries. Max needs at least one account entry, because an empty list
                // makes this line throw.
                model.EntryID = (int)bill.AccountEntries.Max(c => c.EntryID);
                model.EntryIDInv = bill.InventoryEntries.Count;
                model.IDProj = bill.IDProj;
                model.IDEmp = bill.IDEmp;
                model.ProjNO = bill.ProjNO;
                model.EmpNO = bill.EmpNO;
                model.IDBE = bill.IDAcctBalance;
                model.IsRecurring = bill.IsRecurring;
                model.RecurringDesc = bill.RecurringDesc;
                model.Frequency = bill.Frequency;
                model.Start = bill.Start;
                // End values at or before the start of 1900 are treated as unset and replaced by
                // the bill date.
                if (bill.End <= new DateTime(1900, 1, 1))
                {
                    model.End = bill.Date;
                }
                else
                {
                    model.End = bill.End;
                }
                model.BEOrderNO = bill.BEOrderNO;
                model.OrderNO = bill.OrderNO;
                model.DeliveryNO = bill.DeliveryNO;
                model.PackingListNO = bill.PackingListNO;
            }
            else
            {
                var orderID = RequestQueryStringHelper.GetLong("orderID", 0);
                commonInformation.SetAccountEntries(model.BusinessType, null);
                commonInformation.SetInventoryEntries(model.BusinessType, null);
                // A new voucher uses the system currency at rate 1. Its number comes from the
                // LastNo profile, or stays empty when none exists.
                model.Currency = currencyService.GetSystemCurrency(IDAB).Cur;
                model.Rate = 1M;
                model.GSTRate = GSTRate;
                model.NO = "";
                var systemProfile = systemProfileService.GetSystemProfile(IDAB, model.BusinessType, BusinessItem.LastNo);
                if (systemProfile != null)
                {
                    model.NO = systemProfile.Value;
                }
                model.BEName = "";
                model.ProjName = "";
                model.EmpName = "";
                model.Desc = "";
                model.Date = DateTime.Now;
                model.IDBill = 0;
                model.CreditTerm = 0;
                model.EntryID = 0;
                model.EntryIDInv = 0;
                model.IsRecurring = 0;
                model.RecurringDesc = "";
                // Recurrence defaults to monthly, with start and end both set to the current date
                // and time.
                model.Frequency = "monthly";
                model.Start = model.Date;
                model.End = model.Date;
                model.BEOrderNO = "";
                model.OrderNO = "";
            }
            return model;
        }
    }
}
