/*
 * Prepares the general cash invoice or purchase edit page. Page_Load resolves the services and
 * picks fonts from the WA_Language cookie. It calls InvoiceGeneralEdit when the type query value
 * is the invoice type and PurchaseGeneralEdit for any other value. Both methods build a BillModel
 * from an existing bill chosen by the ID query value or from blank defaults, and load or reset the
 * entries kept through CommonInformation for their business type. Page_Load then adds the default
 * inventory's location from the TLocation table and sets the master page title.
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
using Zero.DatabaseProvider;

namespace QuadaVan.BillPage
{
    public partial class InvoiceGeneral : BasePage
    {
        private IAccountService accountService;
        private ISystemProfileService systemProfileService;
        private ICommonInformation commonInformation;
        private ICurrencyService currencyService;
        private IBillService billService;
        private IInventoryService inventoryService;
        protected BillModel Model;
        /// <summary>
        /// fontType and fsize default to Times New Roman at 10px; Page_Load switches them to SimSun
        /// at 11px when the WA_Language cookie is zh-cn.
        /// </summary>
        protected string fontType = "Times New Roman";
        protected string fsize = "10px";
        /// <summary>
        /// Holds the type query value as Page_Load read it, which defaults to the invoice business
        /// type.
        /// </summary>
        protected string type2 = "";
        /// <summary>
        /// Becomes "true" only when PurchaseGeneralEdit sees type "pur".
        /// </summary>
        protected string hidConsign = "false";
        /// <summary>
        /// Built per page instance from the application path, so the ?noconsignout=1 suffix that
        /// PurchaseGeneralEdit appends applies to this request only.
        /// </summary>
        protected string locaUrl = RequestHelper.GetPath() + "Ajax/DDLData/Locations.ashx";
        /// <summary>
        /// Set to "true" only by InvoiceGeneralEdit; purchase pages keep "false".
        /// </summary>
        protected string popList = "false";
        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            billService = Helper.getContainer().Resolve<BillService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            inventoryService = Helper.getContainer().Resolve<InventoryService>();


            // Only the exact value "zh-cn" changes the fonts; a missing cookie or any other value
            // keeps the defaults.
            var _lang = Request.Cookies.Get("WA_Language");
            if (_lang != null)
            {
                if (_lang.Value == "zh-cn")
                {
                    fontType = "SimSun";
                    fsize = "11px";
                }
            }
            // This database context is used only for the location-name lookup further down.
            var cs = new Entities();
            var type = RequestHelper.GetString("type", BusinessType.Invoice);
            type2 = type.ToString();
            // Any type other than the invoice business type, including an empty or unknown value,
            // builds a purchase model.
            if (type == BusinessType.Invoice)
            {
                Model = InvoiceGeneralEdit();
            }
            else
            {
                Model = PurchaseGeneralEdit();
            }
            // Set after the edit method runs, so both invoice and purchase models get these dates.
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            var IDAB = commonInformation.GetSessionIDAB();
            // Copies the default inventory item's location id, then looks up its name in
            // TLocation, filtered to the same account. If the item or the location is missing, the
            // corresponding fields stay unset.
            var x = inventoryService.GetInventory(IDAB, Model.IDInvDefault);
            if (x != null)
            {
                Model.IDInvDefaultLocation = x.IDLocation;
                var t = cs.TLocation.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDLocation == x.IDLocation);
                if (t != null)
                {
                    Model.NameInvDefaultLocation = t.FName;
                }
            }
               // The master page must contain a Label named lbTitle, or setting Text throws.
               var lbTitle = (Label)Page.Master.FindControl("lbTitle");
               lbTitle.Text = Model.BillTitle;
        }

        /// <summary>
        /// Builds the invoice model with sales labels, SalesGen access flags, cash on the debit
        /// side and revenue on the credit side. New invoices also get delivery and packing-list
        /// numbers from their profiles.
        /// </summary>
        public BillModel InvoiceGeneralEdit()
        {
            var model = new BillModel();
            model.Operate = RequestHelper.GetString("oper", "");
            popList = "true";
            var ID = 0L;
            var IDAB = commonInformation.GetSessionIDAB();
            Bill bill = null;
            var GST = "";
            var GSTRate = 0.0M;
            var accountEntries = "";
            var inventoryEntries = "";
            model.BillTitle = Resources.WebText.InvoicingCashSales;
            model.BusinessType = BusinessType.Invoice;
            model.NoLabel = Resources.WebText.InvoiceNo;
            model.SettleLabel = Resources.WebText.Receipt;
            model.EmployeeLabel = Resources.WebText.Salesman;
            model.BEOrderNOLabel = Resources.WebText.CustomerPONo;
            model.OrderNOLabel = Resources.WebText.QuotationNo;
            model.DeliveryNOLabel = Resources.WebText.DeliveryNoteNo;
            model.PackingListNOLabel = Resources.WebText.PackingListNo;
            accountEntries = SessionName.SalesEntries;
            inventoryEntries = SessionName.SalesInvEntries;
            model.IDAcctDebit = commonInformation.GetDefaultAccountID(IDAB, AccountNature.Cash);
            model.IDAcctCredit = commonInformation.GetDefaultAccountID(IDAB, AccountNature.Revenue);
            model.IDInvDefault = commonInformation.GetDefaultInventoryID(IDAB);
            model.NameInvDefault = commonInformation.GetDefaultInventoryName(IDAB);
            model.NameAcctDebit = commonInformation.GetDefaultAccountName(IDAB, AccountNature.Cash);
            model.NameAcctCredit = commonInformation.GetDefaultAccountName(IDAB, AccountNature.Revenue);
            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "SalesGen", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "SalesGen", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "SalesGen", "Delete");

            // A missing, non-numeric, zero or negative ID skips the lookup and resets the stored
            // entries for the invoice type to null.
            if (long.TryParse(Request["ID"], out ID) && ID > 0)
            {
                bill = billService.GetBillById(IDAB, ID);
            }
            else
            {
                commonInformation.SetAccountEntries(model.BusinessType, null);
                commonInformation.SetInventoryEntries(model.BusinessType, null);
            }
            // GetGSTName replaces the raw code from GetGST. An empty name zeroes the rate used by
            // new invoices, while existing bills keep their own TaxRate.
            commonInformation.GetGST(IDAB, out GST, out GSTRate);
            model.GST = GST;
            model.GST = commonInformation.GetGSTName(IDAB, model.BusinessType, model.GST);
            if (model.GST == "")
            {
                GSTRate = 0M;
            }
            model.Currencies = currencyService.GetCurrencies(IDAB).ToList();
            model.AccountDropDownList = accountService.GetAccountsString(IDAB);
            model.SalesmanDropDownList = Helper.getContainer().Resolve<EmployeeService>().GetEmployeeString(IDAB);
            model.InventoryDropDownList = inventoryService.GetInventoriesString(IDAB);
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            // A failed lookup leaves bill null, so an unknown ID opens a blank invoice.
            if (bill != null)
            {
                commonInformation.SetAccountEntries(model.BusinessType, bill.AccountEntries);
                commonInformation.SetInventoryEntries(model.BusinessType, bill.InventoryEntries);
                model.Currency = bill.Cur;
                model.Rate = bill.Rate;
                model.GSTRate = bill.TaxRate;
                // A duplicate keeps the bill's data but gets IDBill 0 and the LastNo profile
                // number; NO stays unset when that profile is missing.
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
                // The business-entity name is taken from the bill as stored, not looked up from
                // the balance account.
                model.BEName = bill.BEName;
                model.ProjName = bill.ProjName;
                model.EmpName = bill.EmpName;
                model.Desc = bill.Desc;
                model.Date = bill.Date;
                model.CreditTerm = bill.CreditTerm;
                // Picks the highest account EntryID by sorting in descending order; EntryIDInv is
                // a count, not a maximum.
                model.EntryID = (int)bill.AccountEntries.OrderByDescending(c => c.EntryID).FirstOrDefault().EntryID;
                model.EntryIDInv = bill.InventoryEntries.Count;
                model.IDProj = bill.IDProj;
                model.IDEmp = bill.IDEmp;
                model.ProjNO = bill.ProjNO;
                model.EmpNO = bill.EmpNO;
                model.IsRecurring = bill.IsRecurring;
                model.RecurringDesc = bill.RecurringDesc;
                model.Frequency = bill.Frequency;
                model.Start = bill.Start;
                // An End at or before the start of 1900 counts as unset and falls back to the bill
                // date.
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
                commonInformation.SetAccountEntries(model.BusinessType, null);
                commonInformation.SetInventoryEntries(model.BusinessType, null);
                // New invoices start in the system currency at rate 1, using the tax rate worked
                // out above.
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
                model.Frequency = "monthly";
                model.Start = model.Date;
                model.End = model.Date;
                model.BEOrderNO = "";
                model.OrderNO = "";
                // Only new invoices prefill the delivery note and packing-list numbers; each stays
                // unset when its profile is missing.
                systemProfile = systemProfileService.GetSystemProfile(IDAB, model.BusinessType, BusinessItem.DeliveryNO);
                if (systemProfile != null)
                {
                    model.DeliveryNO = systemProfile.Value;
                }
                systemProfile = systemProfileService.GetSystemProfile(IDAB, model.BusinessType, BusinessItem.PackingListNO);
                if (systemProfile != null)
                {
                    model.PackingListNO = systemProfile.Value;
                }
            }
            return model;
        }

        /// <summary>
        /// Builds the purchase model with purchase labels, PurGen access flags, cash on the debit
        /// side and COGS on the credit side. The delivery and packing-list numbers are blank in
        /// both branches.
        /// </summary>
        public BillModel PurchaseGeneralEdit() 
        {
            var model = new BillModel();
            model.Operate = RequestHelper.GetString("oper", "");
            var type = RequestHelper.GetString("type", "");
            // Page_Load calls this method for any non-invoice type, but only "pur" sets hidConsign
            // and narrows locaUrl with ?noconsignout=1.
            if (type == "pur")
            {
                hidConsign = "true";
                locaUrl += "?noconsignout=1";
            }
            var ID = 0L;
            var IDAB = commonInformation.GetSessionIDAB();
            Bill bill = null;
            var GST = "";
            var GSTRate = 0.0M;
            var accountEntries = "";
            var inventoryEntries = "";
            model.BillTitle = Resources.WebText.PurchaseCash;
            model.BusinessType = BusinessType.Purchase;
            model.NoLabel = Resources.WebText.PurchaseNo;
            model.SettleLabel = Resources.WebText.Payment;
            model.EmployeeLabel = Resources.WebText.Purchaser;
            // The delivery-note and packing-list labels are not set for purchases.
            model.BEOrderNOLabel = Resources.WebText.SupplierQuoNo;
            model.OrderNOLabel = Resources.WebText.PONo;
            accountEntries = SessionName.PurchaseEntries;
            inventoryEntries = SessionName.PurchaseInvEntries;
            model.IDAcctDebit = commonInformation.GetDefaultAccountID(IDAB, AccountNature.Cash);
            model.IDAcctCredit = commonInformation.GetDefaultAccountID(IDAB, AccountNature.COGS);
            model.IDInvDefault = commonInformation.GetDefaultInventoryID(IDAB);
            model.NameInvDefault = commonInformation.GetDefaultInventoryName(IDAB);
            model.NameAcctDebit = commonInformation.GetDefaultAccountName(IDAB, AccountNature.Cash);
            model.NameAcctCredit = commonInformation.GetDefaultAccountName(IDAB, AccountNature.COGS);
            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "PurGen", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "PurGen", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "PurGen", "Delete");
            // Without a positive numeric ID, the stored entries for the purchase type are reset to
            // null before the model is filled.
            if (long.TryParse(Request["ID"], out ID) && ID > 0)
            {
                bill = billService.GetBillById(IDAB, ID);
            }
            else
            {
                commonInformation.SetAccountEntries(model.BusinessType, null);
                commonInformation.SetInventoryEntries(model.BusinessType, null);
            }
            commonInformation.GetGST(IDAB, out GST, out GSTRate);
            model.GST = GST;
            model.GST = commonInformation.GetGSTName(IDAB, model.BusinessType, model.GST);
            // As for invoices, an empty GST name zeroes the rate that a new purchase would use.
            if (model.GST == "")
            {
                GSTRate = 0M;
            }
            model.Currencies = currencyService.GetCurrencies(IDAB).ToList();
            model.AccountDropDownList = accountService.GetAccountsString(IDAB);
            model.SalesmanDropDownList = Helper.getContainer().Resolve<EmployeeService>().GetEmployeeString(IDAB);
            model.InventoryDropDownList = inventoryService.GetInventoriesString(IDAB);
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            if (bill != null)
            {
                commonInformation.SetAccountEntries(model.BusinessType, bill.AccountEntries);
                commonInformation.SetInventoryEntries(model.BusinessType, bill.InventoryEntries);
                model.Currency = bill.Cur;
                model.Rate = bill.Rate;
                model.GSTRate = bill.TaxRate;
                // Duplicating a purchase clears IDBill and takes the next LastNo number when a
                // profile exists.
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
                model.BEName = bill.BEName;
                model.ProjName = bill.ProjName;
                model.EmpName = bill.EmpName;
                model.Desc = bill.Desc;
                model.Date = bill.Date;
                model.CreditTerm = bill.CreditTerm;
                // Highest existing account EntryID, alongside the count of inventory entries.
                model.EntryID = (int)bill.AccountEntries.OrderByDescending(c => c.EntryID).FirstOrDefault().EntryID;
                model.EntryIDInv = bill.InventoryEntries.Count;
                model.IDProj = bill.IDProj;
                model.IDEmp = bill.IDEmp;
                model.ProjNO = bill.ProjNO;
                model.EmpNO = bill.EmpNO;
                model.IsRecurring = bill.IsRecurring;
                model.RecurringDesc = bill.RecurringDesc;
                model.Frequency = bill.Frequency;
                model.Start = bill.Start;
                // End values at or before the start of 1900 are replaced by the bill date.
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
                // Purchases never carry delivery or packing-list numbers, even when the stored
                // bill has them.
                model.DeliveryNO = "";
                model.PackingListNO = "";
            }
            else
            {
                commonInformation.SetAccountEntries(model.BusinessType, null);
                commonInformation.SetInventoryEntries(model.BusinessType, null);
                // New purchases use the system currency at rate 1, with the LastNo profile number
                // or an empty number.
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
                model.Frequency = "monthly";
                model.Start = model.Date;
                model.End = model.Date;
                model.BEOrderNO = "";
                model.OrderNO = "";
                model.DeliveryNO = "";
                model.PackingListNO = "";
            }
            return model;
        }
    }
}
