/*
 * Builds the view model for a cash expense bill page, either from a stored bill or as a blank new
 * one. Page_Load resolves the services from the container and then calls SetExpenseGeneral, which
 * uses them as fields, so that order must hold. SetExpenseGeneral reads the session ID, the
 * request "ID" and "oper" values, fills labels, default accounts, access flags, GST and dropdown
 * data, and then either copies the bill's fields or sets new-bill defaults. Page_Load then sets
 * the start and end dates from common information and shows the bill title in the master page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Unity;

namespace QuadaVan.BillPage
{


    public partial class ExpenseGeneral : BasePage
    {

       
        /// <summary>
        /// Exposed to the markup; rebuilt on every request by Page_Load.
        /// </summary>
        protected BillModel Model;

  
        /// <summary>
        /// Service fields stay null until Page_Load assigns them.
        /// </summary>
        ICommonInformation commonInformation;

        IBillService billService;
        ICurrencyService currencyService;
        IAccountService accountService;
        ISystemProfileService systemProfileService;
        protected void Page_Load(object sender, EventArgs e)
        {

            // Concrete classes are resolved and held through their interfaces.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            billService = Helper.getContainer().Resolve<BillService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
  
            Model = SetExpenseGeneral();
            // These dates come from common information, not from the bill, and are set after the
            // model is built.
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();
            // If the master page has no control named lbTitle, FindControl gives null and setting
            // Text throws.
            var Title = (Label)this.Page.Master.FindControl("lbTitle");
            Title.Text = Model.BillTitle;

        }

        public BillModel SetExpenseGeneral()
        {
            var model = new BillModel();
            long id = 0;
            // The session ID scopes every service call below.
            long idSession = commonInformation.GetSessionIDAB();


            Bill bill = null;
            string GST = "";
            decimal gst = 0.00m;

            // Defaults to an empty string; only the value "duplicate" changes behaviour below.
            model.Operate = RequestHelper.GetString("oper", "");
            string seName = "";
          
            model.BillTitle = Resources.WebText.ExpensesCash;
            
            model.BusinessType = BusinessType.Expenses;
            model.NoLabel = Resources.WebText.ExpenseNo;
            model.SettleLabel = Resources.WebText.Payment;
            model.EmployeeLabel = Resources.WebText.Purchaser;
            seName = SessionName.ExpenseEntries;
            // Debit goes to the default Cash account and credit to the default Expenses account.
            model.IDAcctDebit = commonInformation.GetDefaultAccountID(idSession, AccountNature.Cash);
            model.IDAcctCredit = commonInformation.GetDefaultAccountID(idSession, AccountNature.Expenses);
            model.NameAcctDebit = commonInformation.GetDefaultAccountName(idSession, AccountNature.Cash);
            model.NameAcctCredit = commonInformation.GetDefaultAccountName(idSession, AccountNature.Expenses);
            model.HasCreate = commonInformation.GetObjectAccess(idSession, "ExpGen", "Create");
            model.HasList = commonInformation.GetObjectAccess(idSession, "ExpGen", "List");
            model.HasDelete = commonInformation.GetObjectAccess(idSession, "ExpGen", "Delete");
            // Only an ID that parses and is positive loads a bill; "abc", "0" or "-5" take the
            // else branch. If GetBillById returns null, the new-bill defaults below still apply.
            if (long.TryParse(Request["ID"], out id) && id > 0)
            {
                bill = billService.GetBillById(idSession, id);
            }
            else
            {
                commonInformation.SetAccountEntries(model.BusinessType, (List<BillEntryAccount>)null);
            }

            // Returns a GST name and rate; the name is then replaced by GetGSTName for expenses,
            // and if that result is empty the rate is zeroed, so a new bill gets GSTRate 0.
            commonInformation.GetGST(idSession, out GST, out gst);
            model.GST = GST;
            model.GST = commonInformation.GetGSTName(idSession, BusinessType.Expenses, model.GST);

            if (model.GST == "")
            {
                gst = 0.00m;
            }


            model.Currencies = currencyService.GetCurrencies(idSession).ToList();
            model.AccountDropDownList = accountService.GetAccountsString(idSession);
            model.SalesmanDropDownList = Helper.getContainer().Resolve<EmployeeService>().GetEmployeeString(idSession);
            model.SysCurrency = currencyService.GetSystemCurrency(idSession).Cur;
            SystemProfile sp;
            if (bill != null)
            {
                // Replaces the cleared entries with the loaded bill's account entries.
                commonInformation.SetAccountEntries(model.BusinessType, bill.AccountEntries);
                model.Currency = bill.Cur;
                model.Rate = bill.Rate;
                model.GSTRate = bill.TaxRate;

                // A duplicate gets IDBill 0 and takes its number from the last-number profile
                // instead of the source bill; all other fields are copied from the source.
                if (model.Operate == "duplicate")
                {
                    model.IDBill = 0;
                    sp = systemProfileService.GetSystemProfile(idSession, model.BusinessType, BusinessItem.LastNo);
                    if (sp != null)
                    {
                        model.NO = sp.Value;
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
                // Set to the number of account and inventory entries on the bill.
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
                // An end date on or before 1 January 1900 counts as unset and is replaced by the
                // bill date.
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
            {
                // New bill: system currency at rate 1.0 and the GST rate found above.
                commonInformation.SetAccountEntries(model.BusinessType, (List<BillEntryAccount>)null);
                model.Currency = currencyService.GetSystemCurrency(idSession).Cur;
                model.Rate = 1.0m;
                model.GSTRate = gst;
                model.NO = "";
                // NO stays "" unless a last-number profile exists.
                sp = systemProfileService.GetSystemProfile(idSession, model.BusinessType, BusinessItem.LastNo);
                if (sp != null)
                {
                    model.NO = sp.Value;
                }
                model.BEName = "";
                model.ProjName = "";
                model.EmpName = "";
                model.Desc = "";
                // Start and end both equal today's date; recurrence defaults to off with a monthly
                // frequency.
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
            }


            return model;
        }




    }
}
