/*
 * Prepares the model for the personal expense entry page, either for a new expense or for an
 * existing bill named by the ID query value. Page_Load first resolves the services into fields,
 * because SetExpenseGeneral reads them. It then adds the report date range and copies the bill
 * title into the master page's lbTitle label. SetExpenseGeneral also clears or reloads the account
 * entries through commonInformation, so the page starts from the matching rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Unity;
using Zero.WebHelper.ViewModels;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace QuadaVan.BillPage
{
    public partial class PersonalExpense : BasePage
    {
        /// <summary>
        /// Read by the markup and replaced on every load by the result of SetExpenseGeneral.
        /// </summary>
        protected BillModel Model;
        private ICommonInformation commonInformation;
        private IBillService billService;
        private ICurrencyService currencyService;
        private IAccountService accountService;
        private ISystemProfileService systemProfileService;
        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            billService = Helper.getContainer().Resolve<BillService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            // This call must come after the five Resolve calls above, because SetExpenseGeneral
            // uses those fields.
            Model = SetExpenseGeneral();

            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            // The cast requires the master page to have a Label control named lbTitle.
            Label lb = (Label)this.Page.Master.FindControl("lbTitle");
            lb.Text = Model.BillTitle;
        }
        /// <summary>
        /// Fills a BillModel in three stages: first fixed labels, default accounts and access
        /// rights, then GST, currency and account lists, and last either the stored bill's values
        /// or the defaults for a new bill. An 'oper' query value of "duplicate" turns a stored bill
        /// into the starting point for a new one.
        /// </summary>
        public BillModel SetExpenseGeneral()
        {
            BillModel model = new BillModel();
            long ID = 0;
            long IDAB = commonInformation.GetSessionIDAB();

            Bill bill = null;
            string gst = "";
            decimal gstRate = 0.00m;
            model.Operate = RequestHelper.GetString("oper", "");
            string sessionEntryName="";
            model.BillTitle = Resources.InventoryText.PersonalExpenses;
            model.BusinessType = BusinessType.Expenses;
            model.NoLabel = Resources.Report.No;
            model.SettleLabel = "Payment";
            model.EmployeeLabel = "Purchaser";
            sessionEntryName = SessionName.ExpenseEntries;
            // Debit defaults to the cash account and credit to the expenses account; IDs and names
            // are looked up by separate calls.
            model.IDAcctDebit = commonInformation.GetDefaultAccountID(IDAB,AccountNature.Cash);
            model.IDAcctCredit = commonInformation.GetDefaultAccountID(IDAB, AccountNature.Expenses);
            model.NameAcctDebit = commonInformation.GetDefaultAccountName(IDAB, AccountNature.Cash);
            model.NameAcctCredit = commonInformation.GetDefaultAccountName(IDAB, AccountNature.Expenses);
            // The Create, List and Delete rights are all checked against the ExpGen object.
            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "ExpGen", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "ExpGen", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "ExpGen", "Delete");
            // A missing, non-numeric, zero or negative ID leaves bill null and clears the account
            // entries, so the page opens as a new expense.
            if (Int64.TryParse(Request["ID"], out ID) && ID > 0)
            {
                bill = billService.GetBillById(IDAB, ID);
            }
            else
            {
                commonInformation.SetAccountEntries(model.BusinessType,null);
            }

            // GetGST returns both the tax name and the rate. The name is then mapped for the
            // expense business type, and an empty mapped name means no tax applies, so the rate is
            // set to zero. Only new bills use this rate, because stored bills keep their own
            // TaxRate.
            commonInformation.GetGST(IDAB,out gst, out gstRate);
            model.GST = gst;
            model.GST = commonInformation.GetGSTName(IDAB, BusinessType.Expenses, model.GST);
            if (model.GST == "")
            {
                gstRate = 0;
            }
            model.Currencies = currencyService.GetCurrencies(IDAB).ToList();
            model.AccountDropDownList = accountService.GetAccountsString(IDAB);
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            
            if (bill != null)
            {
                // Loads the stored bill's account entries so that the page shows its existing
                // rows.
                commonInformation.SetAccountEntries(model.BusinessType, bill.AccountEntries);
                model.Currency = bill.Cur;
                model.Rate = bill.Rate;
                model.GSTRate = bill.TaxRate;
                // Duplicating keeps the content but sets IDBill to 0, so the bill is treated as
                // new. The number is taken from the LastNo profile, and NO stays unset when there
                // is no profile.
                if (model.Operate == "duplicate")
                {
                    model.IDBill = 0;
                    SystemProfile profile = systemProfileService.GetSystemProfile(IDAB, model.BusinessType, BusinessItem.LastNo);
                    if (profile != null)
                    {
                        model.NO = profile.Value;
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
                // These are the counts of stored account and inventory entries: three account
                // entries give an EntryID of 3.
                model.EntryID = bill.AccountEntries.Count;
                model.EntryIDInv = bill.InventoryEntries.Count;
                model.IDProj = bill.IDProj;
                model.IDEmp = bill.IDEmp;
                model.ProjNO = bill.ProjNO;
                model.EmpNO = bill.EmpNO;


                model.IsRecurring = bill.IsRecurring;
                model.RecurringDesc = bill.RecurringDesc;
                model.Frequency = bill.Frequency;
                model.Start = bill.Start;
                // An End on or before the 1900 cutoff counts as unset and is replaced by the bill
                // date.
                if (bill.End <= new DateTime(1900, 1, 1))
                {
                    model.End = bill.Date;
                }
                else
                {
                    model.End = bill.End;
                }
            }
            else
            {//new
                // This branch also runs when an ID was given but GetBillById returned null, so the
                // entries are cleared again.
                commonInformation.SetAccountEntries(model.BusinessType, null);
                model.Currency = currencyService.GetSystemCurrency(IDAB).Cur;
                model.Rate = 1;
                model.GSTRate = gstRate;
                model.NO = "";
                // The number comes from the LastNo profile; with no profile or an empty value, the
                // first number E-001 is used.
                SystemProfile profile = systemProfileService.GetSystemProfile(IDAB, model.BusinessType, BusinessItem.LastNo);
                if (profile != null)
                {
                    model.NO = profile.Value;
                }
                if (model.NO == "")
                {
                    model.NO = "E-001";
                }

                model.BEName = "";
                model.ProjName = "";
                model.EmpName = "";
                model.Desc = "";

                model.Date = DateTime.Now;
                model.IDBill = 0;
                model.CreditTerm = 0;
                model.EntryID = 0;
                model.EntryIDInv=0;
                // A new bill starts as non-recurring with a monthly frequency, and its start and
                // end are both the current date.
                model.IsRecurring = (short)0;
                model.RecurringDesc = "";
                model.Frequency = "monthly";
                model.Start = model.Date;
                model.End = model.Date;
            }
            return model;
        }
    }
}
