/*
 * Builds the list model for a page that searches and deletes recurring bills of one kind, chosen
 * by the type query value. Page_Load resolves the services and reads the account book for the
 * session's IDAB to set IsPersonal. It then calls the one builder that matches the type. Each
 * builder returns a BillListModel with its own search and delete handler URLs, labels, new-item
 * link, business type and Create/List/Delete access flags. IsPersonal must be set before the
 * builder runs, because three builders swap in personal links and labels. The period dates and
 * master page title are then applied to whichever model was built.
 */
using System;
using System.Collections.Generic;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Repositories;
using Zero.Core.Infrastructure;
using System.Web.UI.WebControls;
using Zero.Core.Model;
using Zero.WebHelper.ViewModels;
using Unity;

namespace QuadaVan.BillPage
{
    public partial class RecurringList : BasePage
    {
        protected Zero.WebHelper.ViewModels.BillListModel Model;
        /// <summary>
        /// True only when the account book's Cpafirm is exactly "p". It is read by
        /// InvoiceGeneralList, ExpenseGeneralList and VoucherList.
        /// </summary>
        private bool IsPersonal = false;
        ICommonInformation commonInformation;
        ICurrencyService currencyService;
        IAccountBookService accountBookService;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The type value is compared case-sensitively; only Exp also accepts a lower-case
            // form, exp.
            string bill = RequestHelper.GetString("type", "");
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            currencyService = Helper.getContainer().Resolve<ICurrencyService>();
            accountBookService = Helper.getContainer().Resolve<IAccountBookService>();

            long IDAB = commonInformation.GetSessionIDAB();
            AccountBook ab = accountBookService.GetAccountBookByIDAB(IDAB);
            // This must come before the builder calls below, since three of them read IsPersonal.
            if (ab.Cpafirm == "p") {
                IsPersonal = true;
            }

            if (bill == "Sal")
            {
                Model = InvoiceList();
            }
            else if (bill == "Pur")
            {
                Model = PurchaseList();
            }
            else if (bill == "SalGen")
            {
                Model = InvoiceGeneralList();
            }
            else if (bill == "PurGen")
            {
                Model = PurchaseGeneralList();
            }
            else if (bill == "Exp" || bill == "exp")
            {
                Model = ExpenseList();
            }
            else if (bill == "ExpGen")
            {
                Model = ExpenseGeneralList();
            }
            else if (bill == "Vou")
            {
                Model = VoucherList();
            }
            else if (bill == "Rec")
            {
                Model = ReceiptList();
            }
            else if (bill == "Pay")
            {
                Model = PurPaymentList();
            }
            else if (bill == "PayExp")
            {
                Model = ExpPaymentList();
            }
            else if (bill == "So") 
            {
                Model = SalesOrderList();
            }
            else if (bill == "Po")
            {
                Model = PurchaseOrderList();
            }
            // These run after the builder, so every kind of list gets the same period dates; the
            // page title comes from the builder's BillTitle.
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            Label lbTitle = (Label)Page.Master.FindControl("lbTitle");
            lbTitle.Text = Model.BillTitle;
        }

        /// <summary>
        /// Sales invoice variant. It searches through GetRecurringList.ashx and deletes through
        /// DeleteRecurring.ashx with type=Sal. New items link to InvoiceEdit.aspx?type=inv, a
        /// Customer column is shown, and the access flags come from the SalesCus object.
        /// </summary>
        public BillListModel InvoiceList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=Sal";

            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = Resources.WebText.InvoiceNo;
            model.ListName = Resources.WebText.InvoiceList;
            model.BusinessType = BusinessType.Invoice;
            model.NewURL = RequestHelper.GetPath() + "Bill/InvoiceEdit.aspx?type=inv";
            model.BELabel = "Customer";
            // The second assignment overwrites the earlier Amount, so this list labels amounts
            // Invoice.
            model.AmountLabel = "Invoice";
            model.ShowBE = "yes";

            string strGST;
            decimal decGST;
            // Only strGST is used here, and decGST is ignored. GetGSTNameList also takes
            // BusinessType, so that field must be set before this point.
            commonInformation.GetGST(IDAB, out strGST, out decGST);

            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, strGST);

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "SalesCus", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "SalesCus", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "SalesCus", "Delete");
            return model;
        }

        /// <summary>
        /// Purchase mirror of InvoiceList. It uses type=Pur in the delete URL,
        /// InvoiceEdit.aspx?type=pur for new items, a Supplier column and the PurSup access object;
        /// the amount label ends up as Purchase.
        /// </summary>
        public BillListModel PurchaseList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=Pur";

            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = Resources.WebText.PurchaseNo;
            model.ListName = Resources.WebText.PurchaseList;
            model.BusinessType = BusinessType.Purchase;
            model.NewURL = RequestHelper.GetPath() + "Bill/InvoiceEdit.aspx?type=pur";
            model.BELabel = "Supplier";
            model.AmountLabel = "Purchase";
            model.ShowBE = "yes";

            string strGST;
            decimal decGST;
            commonInformation.GetGST(IDAB, out strGST, out decGST);

            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, strGST);

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "PurSup", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "PurSup", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "PurSup", "Delete");
            return model;
        }

        /// <summary>
        /// General sales variant. The business-entity column is hidden (ShowBE is no), so BELabel
        /// is never set. New items go to InvoiceGeneral.aspx?type=inv, the delete type is SalGen,
        /// and access comes from SalesGen.
        /// </summary>
        public BillListModel InvoiceGeneralList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=SalGen";
            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = Resources.WebText.InvoiceNo;
            model.ListName = Resources.WebText.InvoiceList;
            model.BusinessType = BusinessType.Invoice;
            model.NewURL = RequestHelper.GetPath() + "Bill/InvoiceGeneral.aspx?type=inv";
            model.ShowBE = "no";
            model.AmountLabel = "Invoice";

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "SalesGen", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "SalesGen", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "SalesGen", "Delete");

            // For personal books, the link and labels are replaced after the defaults were
            // assigned, so these values win. TaxName is still taken from the invoice business
            // type.
            if (IsPersonal) {
                model.NewURL = RequestHelper.GetPath() + "Bill/PersonalInvoice.aspx";
                model.NoName = "Salary or Income No.";
                model.ListName = "Salary or Income List";
            }

            string strGST;
            decimal decGST;
            commonInformation.GetGST(IDAB, out strGST, out decGST);

            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, strGST);
            return model;
        }

        /// <summary>
        /// General purchase variant. ShowBE is no, new items go to InvoiceGeneral.aspx?type=pur,
        /// the delete type is PurGen, and access comes from PurGen; personal books get no changes
        /// here.
        /// </summary>
        public BillListModel PurchaseGeneralList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=PurGen";
            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = Resources.WebText.PurchaseNo;
            model.ListName = Resources.WebText.PurchaseList;
            model.BusinessType = BusinessType.Purchase;
            model.NewURL = RequestHelper.GetPath() + "Bill/InvoiceGeneral.aspx?type=pur";
            model.ShowBE = "no";
            model.AmountLabel = "Purchase";

            string strGST;
            decimal decGST;
            commonInformation.GetGST(IDAB, out strGST, out decGST);

            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, strGST);

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "PurGen", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "PurGen", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "PurGen", "Delete");
            return model;
        }

        /// <summary>
        /// Expense variant. It shows a Vendor column, links new items to Expense.aspx and uses the
        /// Expense access object. No GST lookup is made, so TaxName is never set, unlike the sales
        /// and purchase builders.
        /// </summary>
        public BillListModel ExpenseList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.ShowBE = "yes";
            model.BELabel = "Vendor";
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=Exp";
            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = Resources.WebText.ExpenseNo;
            model.BusinessType = BusinessType.Expenses;
            model.ListName = Resources.WebText.ExpensesList;
            model.NewURL = RequestHelper.GetPath() + "Bill/Expense.aspx";
            model.AmountLabel = "Expense";

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "Expense", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "Expense", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "Expense", "Delete");

            return model;
        }

        /// <summary>
        /// General expense variant. The entity column is hidden, new items go to
        /// ExpenseGeneral.aspx, the delete type is ExpGen, access comes from ExpGen, and TaxName is
        /// left unset.
        /// </summary>
        public BillListModel ExpenseGeneralList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=ExpGen";
            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = Resources.WebText.ExpenseNo;
            model.ListName = Resources.WebText.ExpensesList;
            model.BusinessType = BusinessType.Expenses;
            model.NewURL = RequestHelper.GetPath() + "Bill/ExpenseGeneral.aspx";
            model.ShowBE = "no";
            model.AmountLabel = "Expense";

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "ExpGen", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "ExpGen", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "ExpGen", "Delete");

            // Personal books link to PersonalExpense.aspx with their own labels; these lines must
            // stay after the defaults above so that they override them.
            if (IsPersonal) {
                model.NewURL = RequestHelper.GetPath() + "Bill/PersonalExpense.aspx";
                model.NoName = "Personal Expenses No.";
                model.ListName = "Personal Expenses List";
            }
            return model;
        }

        /// <summary>
        /// Voucher variant. It uses AcctInput labels, links new items to VoucherEdit.aspx and uses
        /// the Accountting access object, which is the same object PersonalVoucher checks. Both
        /// amount label assignments give Amount.
        /// </summary>
        public BillListModel VoucherList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.ShowBE = "yes";
            model.BELabel = "Vendor";
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=Vou";
            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = Resources.WebText.AcctInputNo;
            model.ListName = Resources.WebText.AcctInputList;
            model.BusinessType = BusinessType.Voucher;
            model.NewURL = RequestHelper.GetPath() + "Bill/VoucherEdit.aspx";
            model.AmountLabel = "Amount";

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "Accountting", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "Accountting", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "Accountting", "Delete");

            // Personal books link to PersonalVoucher.aspx instead, and the labels become Other
            // Recordings.
            if (IsPersonal) {
                model.NewURL = RequestHelper.GetPath() + "Bill/PersonalVoucher.aspx";
                model.NoName = "Other Recordings No.";
                model.ListName = "Other Recordings List";
            }

            return model;
        }

        /// <summary>
        /// Receipt variant. Its labels are fixed English strings rather than resources, new items
        /// go to Settlement.aspx?type=recpt, a Customer column is shown, and access comes from
        /// Receipt. The amount label stays Amount and TaxName is unset.
        /// </summary>
        public BillListModel ReceiptList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.ShowBE = "yes";
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=Rec";
            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = "Receipt No.";
            model.ListName = "Receipt List";
            model.BusinessType = BusinessType.Receipt;
            model.NewURL = RequestHelper.GetPath() + "Bill/Settlement.aspx?type=recpt";
            model.BELabel = "Customer";

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "Receipt", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "Receipt", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "Receipt", "Delete");

            return model;
        }

        /// <summary>
        /// Supplier payment variant. The title is the literal Find Recurring rather than the
        /// resource the other builders use. New items go to Settlement.aspx?type=pay, a Supplier
        /// column is shown, and access comes from Payment.
        /// </summary>
        public BillListModel PurPaymentList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.ShowBE = "yes";
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=Pay";
            model.BillTitle = "Find Recurring";
            model.NoName = "Payment No.";
            model.ListName = "Payment List";
            model.BusinessType = BusinessType.Payment;
            model.NewURL = RequestHelper.GetPath() + "Bill/Settlement.aspx?type=pay";
            model.BELabel = "Supplier";
            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "Payment", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "Payment", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "Payment", "Delete");
            return model;
        }

        /// <summary>
        /// Expense payment variant. It uses BusinessType.PaymentExp and type=PayExp in the delete
        /// URL, links new items to Settlement.aspx?type=payexp, shows a Vendor column and takes
        /// access from ExpensePay.
        /// </summary>
        public BillListModel ExpPaymentList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.ShowBE = "yes";
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.AmountLabel = "Amount";
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteRecurring.ashx?type=PayExp";
            model.BillTitle = "Find Recurring";
            model.NoName = "Payment No.";
            model.ListName = "Payment List";
            model.BusinessType = BusinessType.PaymentExp;
            model.NewURL = RequestHelper.GetPath() + "Bill/Settlement.aspx?type=payexp";
            model.BELabel = "Vendor";
            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "ExpensePay", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "ExpensePay", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "ExpensePay", "Delete");
            return model;
        }

        /// <summary>
        /// Quotation variant. It searches and deletes through the order handlers
        /// GetOrderRecurringList.ashx and DeleteOrderRecurring.ashx instead of the bill handlers,
        /// with type=So. AmountLabel is set only once here, to Quotation.
        /// </summary>
        public BillListModel SalesOrderList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.ShowBE = "yes";
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetOrderRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteOrderRecurring.ashx?type=So";
            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = Resources.WebText.QuotationNo;
            model.ListName = Resources.WebText.QuotationList;
            model.BusinessType = BusinessType.Quotation;
            // The type query value is BusinessType.Quotation converted to a string by
            // concatenation, so it matches whatever that constant holds.
            model.NewURL = RequestHelper.GetPath() + "Bill/OrderEdit.aspx?type=" + BusinessType.Quotation;
            model.BELabel = "Customer";
            model.AmountLabel = "Quotation";

            string strGST;
            decimal decGST;
            commonInformation.GetGST(IDAB, out strGST, out decGST);

            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, strGST);

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "So", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "So", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "So", "Delete");
            return model;
        }

        /// <summary>
        /// Purchase order variant. It uses the same order handlers with type=Po, links to
        /// OrderEdit.aspx with BusinessType.PurchaseOrder as the type, shows a Supplier column and
        /// takes access from the Po object.
        /// </summary>
        public BillListModel PurchaseOrderList()
        {
            long IDAB = commonInformation.GetSessionIDAB();
            BillListModel model = new BillListModel();
            model.ShowBE = "yes";
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            model.SearchURI = RequestHelper.GetPath() + "Ajax/DoBill/GetOrderRecurringList.ashx";
            model.DeleteURI = RequestHelper.GetPath() + "Ajax/DoBill/DeleteOrderRecurring.ashx?type=Po";
            model.BillTitle = Resources.InventoryText.FindRecurring;
            model.NoName = Resources.WebText.PurchaseOrderNo;
            model.ListName = Resources.WebText.PurchaseOrderList;
            model.BusinessType = BusinessType.PurchaseOrder;
            model.NewURL = RequestHelper.GetPath() + "Bill/OrderEdit.aspx?type=" + BusinessType.PurchaseOrder;
            model.BELabel = "Supplier";
            model.AmountLabel = "Purchase";

            string strGST;
            decimal decGST;
            commonInformation.GetGST(IDAB, out strGST, out decGST);

            // TaxName is derived from the purchase order business type set above, with strGST from
            // GetGST.
            model.TaxName = commonInformation.GetGSTNameList(IDAB, model.BusinessType, strGST);

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "Po", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "Po", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "Po", "Delete");
            return model;
        }
    }
}
