/*
 * Builds the view model for a bill edit page. On load it resolves the services from the container,
 * fills a BillModel through the sales-invoice builder, sets the report date range, and shows the
 * bill title in the master page's title label. InvoiceGeneralEdit and PurchaseGeneralEdit take the
 * same path. Each sets labels, default accounts and permissions for its business type, and loads
 * the bill named by the ID query value when that value is a positive integer. It then copies
 * either that bill or blank defaults into a new model. Both builders store the bill's account and
 * inventory entries, or null, through commonInformation, keyed by business type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using System.Text;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using System.Web.Services;
using Zero.Core.Services;
using Unity;
using Resources;

namespace QuadaVan.BillPage
{
    public partial class PersonalInvoice : BasePage
    {
		/// <summary>
		/// These service fields stay null until Page_Load resolves them. Both builders use them, so
		/// a builder run before Page_Load would throw a NullReferenceException.
		/// </summary>
		private IAccountService accountService;
		private ISystemProfileService systemProfileService;
		private ICommonInformation commonInformation;
		private ICurrencyService currencyService;
		private IBillService billService;
		private IInventoryService inventoryService;

		/// <summary>
		/// Page-level model that Page_Load assigns from InvoiceGeneralEdit. It is protected so the
		/// page markup, which derives from this class, can read it.
		/// </summary>
		protected BillModel Model;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Concrete classes, not the interfaces, are resolved from the container that
            // Helper.getContainer returns. Every later step in the request depends on these six
            // assignments happening first.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
			billService = Helper.getContainer().Resolve<BillService>();
			currencyService = Helper.getContainer().Resolve<CurrencyService>();
			accountService = Helper.getContainer().Resolve<AccountService>();
			systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
			inventoryService = Helper.getContainer().Resolve<InventoryService>();
			var type = RequestHelper.GetString("type", BusinessType.Invoice);
			// The builder runs only after the services exist. The start and end dates are set on
			// the returned model afterwards, because the builder does not fill them.
			Model = this.InvoiceGeneralEdit();
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            // The master page must contain a Label with ID lbTitle. If it does not, FindControl
            // returns null and the Text assignment throws.
            Label lb = (Label)Page.Master.FindControl("lbTitle");
            lb.Text = Model.BillTitle;

        }

        /// <summary>
        /// Builds the model for a sales invoice. The debit account defaults to the bank-nature
        /// account and the credit account to the revenue-nature account. The create, list and
        /// delete rights are read for the "SalesGen" object. The method returns a new model on
        /// every call and sets no page field itself.
        /// </summary>
        public BillModel InvoiceGeneralEdit()
        {
            BillModel Model = new BillModel();
            Model.Operate = RequestHelper.GetString("oper", "");
            Int64 id = 0;
            // Every lookup below is scoped by this session ID.
            Int64 sessionID = commonInformation.GetSessionIDAB();
            Bill obj = null;

            string tax = "";
            decimal taxRate = 0.00M;
            string key_ae = "";
			string key_ie = "";
			Model.BillTitle = Resources.InventoryText.SalaryOrIncome;
            Model.BusinessType = BusinessType.Invoice;
            Model.NoLabel = Resources.Report.No;
            Model.SettleLabel = "Receipt";
            Model.EmployeeLabel = "Salesman";
            Model.BEOrderNOLabel = "Customer PO No.";
            Model.OrderNOLabel = "Quotation No.";
            Model.DeliveryNOLabel = "Delivery Note No.";
            Model.PackingListNOLabel = "Packing List No.";
            key_ae = SessionName.SalesEntries;
			key_ie = SessionName.SalesInvEntries;
			Model.IDAcctDebit = commonInformation.GetDefaultAccountID(sessionID, AccountNature.Bank);
            Model.IDAcctCredit = commonInformation.GetDefaultAccountID(sessionID, AccountNature.Revenue);
			Model.IDInvDefault = commonInformation.GetDefaultInventoryID(sessionID);
			Model.NameInvDefault = commonInformation.GetDefaultInventoryName(sessionID);
            Model.NameAcctDebit = commonInformation.GetDefaultAccountName(sessionID, AccountNature.Bank);
            Model.NameAcctCredit = commonInformation.GetDefaultAccountName(sessionID, AccountNature.Revenue);
            Model.HasCreate = commonInformation.GetObjectAccess(sessionID, "SalesGen", "Create");
            Model.HasList = commonInformation.GetObjectAccess(sessionID, "SalesGen", "List");
            Model.HasDelete = commonInformation.GetObjectAccess(sessionID, "SalesGen", "Delete");

            // Only an ID that parses and is above zero triggers a load. A missing ID, "abc", "0"
            // or "-5" all take the else branch, which clears the stored entries. If GetBillById
            // finds nothing, obj stays null and the new-bill defaults below apply.
            if (Int64.TryParse(Request["ID"], out id) && id > 0)
            {

                obj = billService.GetBillById(sessionID, id);
            }
            else
            {
                commonInformation.SetAccountEntries(Model.BusinessType, null);
				commonInformation.SetInventoryEntries(Model.BusinessType, null);
            }
            // GetGST returns a tax code and rate. GetGSTName then maps the code for this business
            // type, and an empty name forces the rate to zero. For example, a rate of 7.00M with
            // an empty name gives a new bill a GSTRate of 0. This taxRate only reaches new bills,
            // because loaded bills keep their own TaxRate.
            commonInformation.GetGST(sessionID, out tax, out taxRate);
            Model.GST = tax;
            Model.GST = commonInformation.GetGSTName(sessionID, Model.BusinessType, Model.GST);
            if(Model.GST=="")
                taxRate = 0.00M;
            Model.Currencies = currencyService.GetCurrencies(sessionID).ToList();
            Model.AccountDropDownList = accountService.GetAccountsString(sessionID);
			Model.InventoryDropDownList = inventoryService.GetInventoriesString(sessionID);
			Model.SysCurrency = currencyService.GetSystemCurrency(sessionID).Cur;
            // For a loaded bill, its stored entries replace the ones cleared earlier. Currency,
            // exchange rate and tax rate come from the bill, not from the system defaults.
            if (obj != null)
            {
                commonInformation.SetAccountEntries(Model.BusinessType, obj.AccountEntries);
				commonInformation.SetInventoryEntries(Model.BusinessType, obj.InventoryEntries);
				Model.Currency = obj.Cur;
                Model.Rate = obj.Rate;
                Model.GSTRate = obj.TaxRate;
                // "duplicate" keeps the bill's content but sets IDBill to 0, so the model no
                // longer points at the stored record. The number comes from the LastNo profile
                // item. If that item is missing, NO is left unassigned in this branch.
                if (Model.Operate == "duplicate")
                {
                    Model.IDBill = 0;
                    var sp = systemProfileService.GetSystemProfile(sessionID, Model.BusinessType, BusinessItem.LastNo);
                    if (sp != null)
                        Model.NO = sp.Value;
                }
                else
                {
                    Model.NO = obj.NoBill;
                    Model.IDBill = obj.IDBill;
                }

                Model.BEName = obj.BEName;
                Model.ProjName = obj.ProjName;
                Model.EmpName = obj.EmpName;
                Model.Desc = obj.Desc;
                Model.Date = obj.Date;
                Model.CreditTerm = obj.CreditTerm;
                // EntryID takes the highest account entry ID, not the count. For example, entries
                // with IDs 1, 2 and 5 give 5. EntryIDInv, by contrast, is the number of inventory
                // entries, so three entries give 3.
                Model.EntryID = (int)obj.AccountEntries.OrderByDescending(c => c.EntryID).FirstOrDefault().EntryID;
                Model.EntryIDInv = (int)obj.InventoryEntries.Count;
                Model.IDProj = obj.IDProj;
                Model.IDEmp = obj.IDEmp;
                Model.ProjNO = obj.ProjNO;
                Model.EmpNO = obj.EmpNO;
                Model.IsRecurring = obj.IsRecurring;
                Model.RecurringDesc = obj.RecurringDesc;
                Model.Frequency = obj.Frequency;
                Model.Start = obj.Start;
                // End dates on or before 1 January 1900 count as unset and are replaced by the
                // bill date. For example, DateTime.MinValue becomes obj.Date, while a real end
                // date is kept.
                if (obj.End <= new DateTime(1900, 1, 1))
                    Model.End = obj.Date;
                else
                    Model.End = obj.End;
                Model.BEOrderNO = obj.BEOrderNO;
                Model.OrderNO = obj.OrderNO;
                Model.DeliveryNO = obj.DeliveryNO;
                Model.PackingListNO = obj.PackingListNO;
            }
            else
            {
                // New bill: use the system currency at rate 1.00 and the GST rate worked out
                // above.
                commonInformation.SetAccountEntries(Model.BusinessType, null);
				commonInformation.SetInventoryEntries(Model.BusinessType, null);
				Model.Currency = currencyService.GetSystemCurrency(sessionID).Cur;
                Model.Rate = 1.00M;
                Model.GSTRate = taxRate;
                Model.NO = "";
                // Take the number from the LastNo profile item, and fall back to "I-001" when that
                // item is missing or empty. For example, no profile gives NO = "" and then
                // "I-001".
                var sp = systemProfileService.GetSystemProfile(sessionID, Model.BusinessType, BusinessItem.LastNo);
                if (sp != null)
                    Model.NO = sp.Value;
                if (Model.NO == "")
                    Model.NO = "I-001";
                Model.BEName = "";
                Model.ProjName = "";
                Model.EmpName = "";
                Model.Desc = "";
                Model.Date = DateTime.Now;
                Model.IDBill = 0;
                Model.CreditTerm = 0;
                Model.EntryID = 0;
				Model.EntryIDInv = 0;
				Model.IsRecurring = 0;
                Model.RecurringDesc = "";
                // A new bill starts non-recurring with a monthly frequency, and its start and end
                // both equal the creation time in Model.Date.
                Model.Frequency = "monthly";
                Model.Start = Model.Date;
                Model.End = Model.Date;
                Model.BEOrderNO = "";
                Model.OrderNO = "";
                // Delivery note and packing list numbers come from their own profile items. When
                // an item is missing, that field stays unassigned here.
                sp = systemProfileService.GetSystemProfile(sessionID, Model.BusinessType, BusinessItem.DeliveryNO);
                if (sp != null)
                    Model.DeliveryNO = sp.Value;
                sp = systemProfileService.GetSystemProfile(sessionID, Model.BusinessType, BusinessItem.PackingListNO);
                if (sp != null)
                    Model.PackingListNO = sp.Value;
            }
            return Model;
        }

        /// <summary>
        /// Mirrors InvoiceGeneralEdit for a cash purchase. The debit defaults to the cash-nature
        /// account and the credit to the COGS-nature account, and permissions are read for
        /// "PurGen". Page_Load does not call this method.
        /// </summary>
        public BillModel PurchaseGeneralEdit()
        {
            BillModel Model = new BillModel();
            Model.Operate = RequestHelper.GetString("oper", "");
            Int64 id = 0;
            Int64 sessionID = commonInformation.GetSessionIDAB();
            Bill obj = null;

            string tax = "";
            decimal taxRate = 0.00M;
            string key_ae = "";
			string key_ie = "";
			Model.BillTitle = "Purchase (Cash Purchases)";
            Model.BusinessType = BusinessType.Purchase;
            Model.NoLabel = "Purchase No.";
            Model.SettleLabel = "Payment";
            Model.EmployeeLabel = "Purchaser";
            Model.BEOrderNOLabel = "Supplier Quotation No.";
            Model.OrderNOLabel = "P.O. No.";
            key_ae = SessionName.PurchaseEntries;
			key_ie = SessionName.PurchaseInvEntries;
			Model.IDAcctDebit = commonInformation.GetDefaultAccountID(sessionID, AccountNature.Cash);
            Model.IDAcctCredit = commonInformation.GetDefaultAccountID(sessionID, AccountNature.COGS);
			Model.IDInvDefault = commonInformation.GetDefaultInventoryID(sessionID);
			Model.NameInvDefault = commonInformation.GetDefaultInventoryName(sessionID);
            Model.NameAcctDebit = commonInformation.GetDefaultAccountName(sessionID, AccountNature.Cash);
            Model.NameAcctCredit = commonInformation.GetDefaultAccountName(sessionID, AccountNature.COGS);
            Model.HasCreate = commonInformation.GetObjectAccess(sessionID, "PurGen", "Create");
            Model.HasList = commonInformation.GetObjectAccess(sessionID, "PurGen", "List");
            Model.HasDelete = commonInformation.GetObjectAccess(sessionID, "PurGen", "Delete");

            // Same rule as the invoice builder: only a positive, parsable ID loads a bill, and
            // anything else clears the stored purchase entries.
            if (Int64.TryParse(Request["ID"], out id) && id > 0)
            {

                obj = billService.GetBillById(sessionID, id);
            }
            else
            {
                commonInformation.SetAccountEntries(Model.BusinessType, null);
				commonInformation.SetInventoryEntries(Model.BusinessType, null);
            }
            // The tax name is mapped for the purchase business type. An empty name zeroes the rate
            // that new purchases receive.
            commonInformation.GetGST(sessionID, out tax, out taxRate);
            Model.GST = tax;
            Model.GST = commonInformation.GetGSTName(sessionID, Model.BusinessType, Model.GST);
            if (Model.GST == "")
                taxRate = 0.00M;
            Model.Currencies = currencyService.GetCurrencies(sessionID).ToList();
            Model.AccountDropDownList = accountService.GetAccountsString(sessionID);
			Model.InventoryDropDownList = inventoryService.GetInventoriesString(sessionID);
			Model.SysCurrency = currencyService.GetSystemCurrency(sessionID).Cur;
            if (obj != null)
            {
                commonInformation.SetAccountEntries(Model.BusinessType, obj.AccountEntries);
				commonInformation.SetInventoryEntries(Model.BusinessType, obj.InventoryEntries);
				Model.Currency = obj.Cur;
                Model.Rate = obj.Rate;
                Model.GSTRate = obj.TaxRate;
                // Duplicating a purchase also resets IDBill to 0 and takes the number from the
                // LastNo profile item.
                if (Model.Operate == "duplicate")
                {
                    Model.IDBill = 0;
                    var sp = systemProfileService.GetSystemProfile(sessionID, Model.BusinessType, BusinessItem.LastNo);
                    if (sp != null)
                        Model.NO = sp.Value;
                }
                else
                {
                    Model.NO = obj.NoBill;
                    Model.IDBill = obj.IDBill;
                }

                Model.BEName = obj.BEName;
                Model.ProjName = obj.ProjName;
                Model.EmpName = obj.EmpName;
                Model.Desc = obj.Desc;
                Model.Date = obj.Date;
                Model.CreditTerm = obj.CreditTerm;
                // As for invoices, EntryID is the highest account entry ID and EntryIDInv is the
                // count of inventory entries.
                Model.EntryID = (int)obj.AccountEntries.OrderByDescending(c => c.EntryID).FirstOrDefault().EntryID;
                Model.EntryIDInv = (int)obj.InventoryEntries.Count;
                Model.IDProj = obj.IDProj;
                Model.IDEmp = obj.IDEmp;
                Model.ProjNO = obj.ProjNO;
                Model.EmpNO = obj.EmpNO;
                Model.IsRecurring = obj.IsRecurring;
                Model.RecurringDesc = obj.RecurringDesc;
                Model.Frequency = obj.Frequency;
                Model.Start = obj.Start;
                if (obj.End <= new DateTime(1900, 1, 1))
                    Model.End = obj.Date;
                else
                    Model.End = obj.End;
                Model.BEOrderNO = obj.BEOrderNO;
                Model.OrderNO = obj.OrderNO;
                // Purchases blank the delivery and packing list numbers in both branches. The
                // label fields for these, set in the invoice builder, are not set here.
                Model.DeliveryNO = "";
                Model.PackingListNO = "";
            }
            else
            {
                commonInformation.SetAccountEntries(Model.BusinessType, null);
				commonInformation.SetInventoryEntries(Model.BusinessType, null);
				Model.Currency = currencyService.GetSystemCurrency(sessionID).Cur;
                Model.Rate = 1.00M;
                Model.GSTRate = taxRate;
                Model.NO = "";
                // Unlike invoices, there is no "I-001" fallback, so NO stays "" when the LastNo
                // profile item is missing or empty.
                var sp = systemProfileService.GetSystemProfile(sessionID, Model.BusinessType, BusinessItem.LastNo);
                if (sp != null)
                    Model.NO = sp.Value;
                Model.BEName = "";
                Model.ProjName = "";
                Model.EmpName = "";
                Model.Desc = "";
                Model.Date = DateTime.Now;
                Model.IDBill = 0;
                Model.CreditTerm = 0;
                Model.EntryID = 0;
				Model.EntryIDInv = 0;
				Model.IsRecurring = 0;
                Model.RecurringDesc = "";
                // A new purchase gets the same recurring defaults as an invoice: monthly
                // frequency, with start and end at the creation time.
                Model.Frequency = "monthly";
                Model.Start = Model.Date;
                Model.End = Model.Date;
                Model.BEOrderNO = "";
                Model.OrderNO = "";
                Model.DeliveryNO = "";
                Model.PackingListNO = "";
            }
            return Model;
        }
    }
}
