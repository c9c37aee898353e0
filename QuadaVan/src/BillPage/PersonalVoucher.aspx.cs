/*
 * Builds the view model for a voucher edit page. Page_Load resolves five services from the
 * container and then calls SetVoucher, which fills the model from the bill named by the ID query
 * value, or with defaults when there is no such bill. SetVoucher uses every one of those services,
 * so it must run after they are assigned. It also either stores the bill's account entries in
 * Session under SessionName.VoucherEntries or clears that slot, so later requests in the same
 * session see the entries of the bill last loaded here.
 */
using System;
using System.Collections.Generic;
using Zero.WebHelper;
using Zero.Core.Services;
using System.Web.UI.WebControls;
using Zero.Core.Model;
using System.Linq;
using Zero.WebHelper.ViewModels;
using Zero.Core.Infrastructure;
using Unity;
using System.Linq.Expressions;

namespace QuadaVan.BillPage
{
    public partial class PersonalVoucher : BasePage
    {
        /// <summary>
        /// Initialised so the markup has a non-null model before Page_Load replaces it.
        /// </summary>
        protected BillModel Model = new BillModel();
        IAccountService accountService;
        ISystemProfileService systemProfileService;
        ICommonInformation commonInformation;
        ICurrencyService currencyService;
        IBillService billService;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Resolved by concrete type on each request; all five must be set before SetVoucher
            // runs.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            billService = Helper.getContainer().Resolve<BillService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            // The period dates are set after SetVoucher because it returns a fresh model that
            // would not keep earlier values.
            Model = SetVoucher();
            Model.BillStartDate = commonInformation.GetStartDate();
            Model.BillEndDate = commonInformation.GetEndDate();

            Label lbTitle = (Label)Page.Master.FindControl("lbTitle");
            lbTitle.Text = Model.BillTitle;
        }

        public BillModel SetVoucher()
        {
            BillModel model = new BillModel();
            long ID = 0;
            long IDAB = commonInformation.GetSessionIDAB();
            Bill bill = null;
            string strGST;
            decimal decGST = 0.00M;

            model.Operate = RequestHelper.GetString("oper", "");

            // A missing, non-numeric, zero or negative ID leaves bill null, and the code takes the
            // new-voucher path below.
            if (long.TryParse(Request["ID"], out ID) && ID > 0) {
                bill = billService.GetBillById(IDAB, ID);
            }
            else {
                Session[SessionName.VoucherEntries] = null;
            }

            // decGST is used only for new vouchers; an existing bill keeps its own TaxRate.
            commonInformation.GetGST(IDAB, out strGST, out decGST);

            model.GST = strGST;
            model.BusinessType = BusinessType.Voucher;
            model.BillTitle = Resources.InventoryText.OtherRecordings;

            model.Currencies = currencyService.GetCurrencies(IDAB).ToList();
            model.AccountDropDownList = accountService.GetAccountsString(IDAB);
            model.SysCurrency = currencyService.GetSystemCurrency(IDAB).Cur;
            // The default credit account is the first by NO; for example, NO 1000 with Name Cash
            // gives the label 1000 Cash. With no accounts, both credit fields stay unset.
            Account credit2 = accountService.GetAccounts(IDAB).OrderBy(c => c.NO).FirstOrDefault();

            if (credit2 != null) {
                model.IDAcctCredit = credit2.IDAcct;
                model.NameAcctCredit = credit2.NO + " " + credit2.Name;
            }

            model.HasCreate = commonInformation.GetObjectAccess(IDAB, "Accountting", "Create");
            model.HasList = commonInformation.GetObjectAccess(IDAB, "Accountting", "List");
            model.HasDelete = commonInformation.GetObjectAccess(IDAB, "Accountting", "Delete");

            if (bill != null) {
                Session[SessionName.VoucherEntries] = bill.AccountEntries;
                model.Currency = bill.Cur;
                model.Rate = bill.Rate;
                model.GSTRate = bill.TaxRate;

                // A duplicate keeps the bill's content but sets IDBill to 0, the same value new
                // vouchers use, and takes its number from the voucher LastNo profile; when that
                // profile is missing, NO stays unset.
                if (model.Operate == "duplicate") {
                    model.IDBill = 0;
                    var v = systemProfileService.GetSystemProfile(IDAB, BusinessType.Voucher, BusinessItem.LastNo);

                    if (v != null) {
                        model.NO = v.Value;
                    }
                }
                else {
                    model.NO = bill.NoBill;
                    model.IDBill = bill.IDBill;
                }

                model.BEName = bill.BEName;
                model.ProjName = bill.ProjName;
                model.EmpName = bill.EmpName;
                model.Desc = bill.Desc;
                model.Date = bill.Date;
                model.CreditTerm = bill.CreditTerm;
                // EntryID starts at the count of existing entries; a bill with three entries gives
                // 3.
                model.EntryID = bill.AccountEntries.Count;
                model.IDProj = bill.IDProj;
                model.IDEmp = bill.IDEmp;
                model.ProjNO = bill.ProjNO;
                model.EmpNO = bill.EmpNO;

                model.IsRecurring = bill.IsRecurring;
                model.RecurringDesc = bill.RecurringDesc;
                model.Frequency = bill.Frequency;
                model.Start = bill.Start;

                // An End on or before 1 Jan 1900 is replaced by the bill date.
                if (bill.End <= new DateTime(1900, 1, 1)) {
                    model.End = bill.Date;
                }
                else {
                    model.End = bill.End;
                }
            }
            else {
                Session[SessionName.VoucherEntries] = null;
                model.Currency = currencyService.GetSystemCurrency(IDAB).Cur;
                model.Rate = 1;
                model.GSTRate = decGST;
                model.NO = "";

                var v = systemProfileService.GetSystemProfile(IDAB, BusinessType.Voucher, BusinessItem.LastNo);
                if (v != null) {
                    model.NO = v.Value;
                }

                // The number falls back to T-001 when the profile is absent or its value is empty.
                if (model.NO == "") {
                    model.NO = "T-001";
                }

                model.BEName = "";
                model.ProjName = "";
                model.EmpName = "";
                model.Desc = "";
                model.Date = DateTime.Now;
                model.IDBill = 0;
                model.CreditTerm = 0;
                model.EntryID = 0;
                model.IsRecurring = 0;
                model.RecurringDesc = "";
                // A new voucher starts as non-recurring and monthly, with Start and End both set
                // to the current date and time.
                model.Frequency = "monthly";
                model.Start = model.Date;
                model.End = model.Date;
            }

            return model;
        }
    }
}
