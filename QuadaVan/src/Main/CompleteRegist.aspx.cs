/*
 * Activates a newly registered account book when a link carrying email, password and code is
 * opened, then signs the user in. Page_Load sets the page culture from the request and looks up
 * the user, the linked user account and the account book. If the book is still inactive and the
 * code matches, it marks the book active and inserts a starter chart of accounts. For books other
 * than type "p" it also inserts an employee, locations, a category, colors, sizes, business
 * entities and inventory items. It then fills the session, records the login through SetLoginTime
 * and SetApplication, and redirects to the index page; every other outcome redirects to the login
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Resources;
using System.Data.Entity.Core.Objects;
using Zero.Core.Repositories;
using Zero.Core.Services;
using Zero.Core;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Main
{
    public partial class CompleteRegist : System.Web.UI.Page
    {
        /// <summary>
        /// Server-side handle to the page's form element.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Runs on every request to the page; all work happens here, and each path ends in a
        /// redirect.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Request.Params merges query string, form, cookies and server variables, so these
            // values can come from a link or a post; a missing key yields null.
            var user = Request.Params["email"];
            var password = Request.Params["password"];
            var code = Request.Params["code"];

            // Both services come from the shared Unity container; comm supplies the default
            // language, the country name, the index URL and trial flags used below.
            var scur = Zero.WebHelper.Helper.getContainer().Resolve<CurrencyService>();
            var comm = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            // The "language" request value is read with comm.GetLanguage() passed as the default.
            string language = Zero.WebHelper.RequestHelper.GetString("language", comm.GetLanguage());
            // Setting Culture and UICulture before any ControlText lookup means the resource names
            // stored in the seeded rows are taken in this language.
            Culture = language;
            UICulture = language;
            // An existing WA_Language cookie only has its value changed; otherwise a new one is
            // built and added to the request's cookie collection.
            HttpCookie cookie = Request.Cookies.Get("WA_Language");
            if (cookie != null)
            {
                cookie.Value = language;
            }
            else
            {
                cookie = new HttpCookie("WA_Language");
                cookie.Value = language;
                // Expiry is counted from today's midnight, not the current time: a request at
                // 15:00 gives midnight 100 days later.
                cookie.Expires = DateTime.Now.Date.AddDays(100);
                Request.Cookies.Add(cookie);
            }
            // This single context tracks every change below; nothing is written until one of the
            // SaveChanges calls.
            Entities db = new Entities();
            // Matches the row whose email and password equal the request values exactly; a null
            // value from a missing parameter finds no row and leads to the login redirect.
            var model = db.TUser.FirstOrDefault(a => a.FEmail == user && a.FPassword == password);
            if (model == null)
            {
                Response.Redirect(Zero.WebHelper.RequestHelper.GetPath() + "Main/Login.aspx");
                return;
            }
            // First throws when no row matches, so a user with no user-account row, or an account
            // without its book, ends in an exception instead of a redirect.
            var modelUserAccount = db.TUserAccount.First(a => a.FIDUser == model.FIDUser);
            var modelAccountBook = db.TAccountBook.First(a => a.FIDAB == modelUserAccount.FIDAB);
            // Activation happens only once: after FIsValid becomes 1, the same link fails this
            // test and goes to the login redirect, even with the right code.
            if (modelAccountBook.FIsValid == 0 && modelAccountBook.FValidCode == code)
            {
                long IDAB = modelUserAccount.FIDAB;
                // The tracked entity is changed here and written by the first SaveChanges of
                // whichever branch runs, together with the new accounts.
                modelAccountBook.FIsValid = 1;
                // FCpafirm "p" gets a short list of 11 accounts; any other value gets 32 accounts
                // plus the related master data.
                if (modelAccountBook.FCpafirm == "p")
                {
                    // Every account in both lists is created with FDC set to DC.D; only the
                    // number, the resource name and the FNONature group differ.
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "100", FName = ControlText.CASalary, FNONature = "Revenue" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "101", FName = ControlText.CAIncome, FNONature = "Revenue" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "200", FName = ControlText.CATravellingExp, FNONature = "Expenses" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "201", FName = ControlText.CAMeal, FNONature = "Expenses" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "202", FName = ControlText.CAEntertainment, FNONature = "Expenses" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "203", FName = ControlText.CAClothing, FNONature = "Expenses" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "300", FName = ControlText.CAInvestment, FNONature = "CurrentAssets" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "301", FName = ControlText.CADeposit, FNONature = "CurrentAssets" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "400", FName = ControlText.CABankSavAC, FNONature = "Bank" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "401", FName = ControlText.CABankCurAC, FNONature = "Bank" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "402", FName = ControlText.CAPettyCash, FNONature = "Cash" });

                    db.SaveChanges();
                }
                else
                {
                    // Four of these accounts carry FIsDefault = 1: 2400 Inventory, 3200
                    // AccruedExpenses, 6100 SalesReturn and 7200 PurchasesReturn.
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "1000", FName = ControlText.CAInvestment, FNONature = "NonCurrentAssets" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "2000", FName = ControlText.CACurrAssets, FNONature = "CurrentAssets" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "2100", FName = ControlText.CAAcctRec, FNONature = "AccountsReceivable" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "1100", FName = ControlText.CAFixedAssets, FNONature = "FixedAssets" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "1200", FName = ControlText.CAAccDep, FNONature = "AccumulatedDepreciation" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "2200", FName = ControlText.CAProBadDebtBS, FNONature = "CurrentAssets" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "2300", FName = ControlText.CADepositPrepay, FNONature = "CurrentAssets" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "2400", FName = ControlText.CAInventoryBS, FNONature = "Inventory", FIsDefault = 1 });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "2500", FName = ControlText.CACashAtBank, FNONature = "Cash" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "2600", FName = ControlText.CACashOnHand, FNONature = "Cash" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "2700", FName = ControlText.CATaxRec, FNONature = "TaxReceivable" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "3000", FName = ControlText.CACurrLia, FNONature = "CurrentLiabilities" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "3100", FName = ControlText.CAAcctPay, FNONature = "AccountsPayable" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "3200", FName = ControlText.CAAccruedExp, FNONature = "AccruedExpenses", FIsDefault = 1 });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "3300", FName = ControlText.CATaxPay, FNONature = "TaxPayable" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "4000", FName = ControlText.CALongTermLoan, FNONature = "NonCurrentLiabilities" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "5000", FName = ControlText.CAShareCapital, FNONature = "Equity" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "5100", FName = ControlText.CAShareholdersFund, FNONature = "Equity" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "5200", FName = ControlText.CARetainedEarnings, FNONature = "RetainedEarnings" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "6000", FName = ControlText.CASales, FNONature = "Revenue" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "6100", FName = ControlText.CASalesReturn, FNONature = "SalesReturn", FIsDefault = 1 });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "6200", FName = ControlText.CABankInterestInc, FNONature = "OtherIncome" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "6300", FName = ControlText.CAGainLossExDiff, FNONature = "OtherIncome" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "7000", FName = ControlText.CACostOfSales, FNONature = "COGS" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "7100", FName = ControlText.CAInventoryPLOB, FNONature = "COGS" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "7200", FName = ControlText.CAPurchaseReturn, FNONature = "PurchasesReturn", FIsDefault = 1 });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "7300", FName = ControlText.CAInventoryPLCB, FNONature = "COGS" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "8000", FName = ControlText.CAExpenses, FNONature = "Expenses" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "8100", FName = ControlText.CATravellingExpenses, FNONature = "Expenses" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "8200", FName = ControlText.CAProBadDebtPL, FNONature = "Expenses" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "8300", FName = ControlText.CABadDebtWrOff, FNONature = "Expenses" });
                    db.AddToTAccount(new TAccount() { FIDAB = IDAB, FDC = (short)DC.D, FNO = "9000", FName = ControlText.CAOtherExp, FNONature = "OtherExpenses" });

                    // One employee of type Salesman, linked to the book through FIDAB like every
                    // other row inserted here.
                    db.AddToTEmployee(new TEmployee()
                    {
                        FIDAB = IDAB,
                        FNO = "SA001",
                        FName = ControlText.CAMrSalesman,
                        FType = (short)EmployeeType.Salesman,
                        FTel = "356-12345678",
                        FMobile = "356-23456789",
                        FBirthday = new DateTime(1988, 5, 1),
                    });

                    // Both locations leave FNO null; the two rows differ only by their resource
                    // name.
                    db.AddToTLocation(new TLocation()
                    {
                        FIDAB = IDAB,
                        FNO = null,
                        FName = ControlText.CAWarehouseA,
                    });

                    db.AddToTLocation(new TLocation()
                    {
                        FIDAB = IDAB,
                        FNO = null,
                        FName = ControlText.CAWarehouseB,
                    });

                    // FIDCategory is given explicitly as 1 rather than left unset.
                    db.AddToTCategory(new TCategory()
                    {
                        FIDAB = IDAB,
                        FIDCategory = 1,
                        FNO = null,
                        FName = ControlText.CANetworkSys,
                    });

                    // Colors and sizes use an empty string for FNO, unlike the null used for
                    // locations and the category.
                    db.AddToTColor(new TColor()
                    {
                        FIDAB = IDAB,
                        FNO = "",
                        FName = ControlText.CARed,
                    });

                    db.AddToTColor(new TColor()
                    {
                        FIDAB = IDAB,
                        FNO = "",
                        FName = ControlText.CABlue,
                    });

                    db.AddToTSize(new TSize()
                    {
                        FIDAB = IDAB,
                        FNO = "",
                        FName = ControlText.CALarge,
                    });

                    db.AddToTSize(new TSize()
                    {
                        FIDAB = IDAB,
                        FNO = "",
                        FName = ControlText.CASmall,
                    });

                    // This save is needed before the lookups below: those queries read from the
                    // database, so the accounts, locations, category, colors and sizes must be
                    // stored before they can be found there.
                    db.SaveChanges();

                    // These two lookups find the accounts created above with FNONature
                    // "SalesReturn" (6100) and "PurchasesReturn" (7200); they exist because they
                    // were just saved, so FIDAcct is read without a null check.
                    var acctReturn = db.TAccount.FirstOrDefault(c => c.FIDAB == IDAB && c.FNONature == "SalesReturn");
                    var acctReturnOut = db.TAccount.FirstOrDefault(c => c.FIDAB == IDAB && c.FNONature == "PurchasesReturn");

                    // The customer entry links to the sales-return account and the supplier entry
                    // to the purchases-return account; the vendor entry gets no return account.
                    db.AddToTBusinessEntity(new TBusinessEntity()
                    {
                        FIDAB = IDAB,
                        FNO = "C001",
                        FName = ControlText.CACustomerA,
                        FType = (short)(-1),
                        FContact = ControlText.CAMrA,
                        FTel = "123-12345678",
                        FMobile = "123-23456789",
                        FCorrAddress = ControlText.CACustAddr,
                        FDeliAddress = ControlText.CACustAddr,
                        FFax = "123-34567890",
                        FEmail = "a@a.com",
                        FCreditLimit = 10000,
                        FCreditTerm = 30,
                        FIDReturnAccount = acctReturn.FIDAcct,
                    });

                    db.AddToTBusinessEntity(new TBusinessEntity()
                    {
                        FIDAB = IDAB,
                        FNO = "S001",
                        FName = ControlText.CASupplierA,
                        FType = (short)BusinessType.Supplier,
                        FContact = ControlText.CAMrSA,
                        FTel = "321-87654321",
                        FMobile = "321-9876543",
                        FCorrAddress = ControlText.CASuppAddr,
                        FDeliAddress = ControlText.CASuppAddr,
                        FFax = "321-0987654",
                        FEmail = "sa@sa.com",
                        FCreditLimit = 20000,
                        FCreditTerm = 45,
                        FIDReturnAccount = acctReturnOut.FIDAcct,
                    });

                    db.AddToTBusinessEntity(new TBusinessEntity()
                    {
                        FIDAB = IDAB,
                        FNO = "V001",
                        FName = ControlText.CAVendorA,
                        FType = (short)BusinessType.Vendor,
                        FContact = ControlText.CAMrVA,
                        FTel = "246-12341234",
                        FMobile = "246-23452345",
                        FCorrAddress = ControlText.CAVenAddr,
                        FDeliAddress = ControlText.CAVenAddr,
                        FFax = "246-34563456",
                        FEmail = "va@va.com",
                        FCreditLimit = 30000,
                        FCreditTerm = 60,
                    });

                    // FirstOrDefault has no ordering here, so which of the two locations, colors
                    // and sizes is chosen depends on the row order the database returns; both
                    // inventory items get the same four references.
                    var location = db.TLocation.FirstOrDefault(a => a.FIDAB == IDAB);
                    var category = db.TCategory.FirstOrDefault(a => a.FIDAB == IDAB);
                    var size = db.TSize.FirstOrDefault(a => a.FIDAB == IDAB);
                    var color = db.TColor.FirstOrDefault(a => a.FIDAB == IDAB);
                    // Both inventory items set FPeriodFrom and FPeriodTo to the same fixed date of
                    // 1 January 1900.
                    db.AddToTInventory(new TInventory()
                    {
                        FIDAB = IDAB,
                        FNO = "I001",
                        FName = ControlText.CAInventoryA,
                        FSpec = ControlText.CAProdDev,
                        FIDCategory = category.FIDCategory,
                        FIDLocation = location.FIDLocation,
                        FPeriodFrom = new DateTime(1900, 1, 1),
                        FPeriodTo = new DateTime(1900, 1, 1),
                        FIDColor = color.FIDColor,
                        FIDSize = size.FIDSize
                    });

                    db.AddToTInventory(new TInventory()
                    {
                        FIDAB = IDAB,
                        FNO = "I002",
                        FName = ControlText.CAInventoryB,
                        FSpec = ControlText.CAFinishedGoods,
                        FIDCategory = category.FIDCategory,
                        FIDLocation = location.FIDLocation,
                        FPeriodFrom = new DateTime(1900, 1, 1),
                        FPeriodTo = new DateTime(1900, 1, 1),
                        FIDColor = color.FIDColor,
                        FIDSize = size.FIDSize
                    });

                    // Writes the business entities and inventory items added after the first save
                    // in this branch.
                    db.SaveChanges();
                }

                // Session keys come from SessionName; the rest of the application reads the
                // current book, user and company from these entries.
                Session[SessionName.IDAB]=modelUserAccount.FIDAB;
                Session[SessionName.UserNO] = model.FNO;
                Session[SessionName.UserName] = model.FLastName;
                Session[SessionName.IsAdmin] = modelUserAccount.FIsAdmin;
                Session[SessionName.IDUser] = modelUserAccount.FIDUser;
                // This value is provisional: SetLoginTime below overwrites it with the date of the
                // previous login, if one exists.
                Session[SessionName.LoginTime] = DateTime.Now;
                Session[SessionName.CompanyName] = modelAccountBook.FName;
                Session[SessionName.CountryName] = comm.GetCountryName(modelAccountBook.FCountry);
                // GetSystemCurrency is called twice; when it returns null the currency name is
                // stored as an empty string, so the entry is always set.
                if (scur.GetSystemCurrency(modelUserAccount.FIDAB) != null)
                {
                    Session[SessionName.CurrencyName] = scur.GetSystemCurrency(modelUserAccount.FIDAB).Cur;
                }
                else
                {
                    Session[SessionName.CurrencyName] = "";
                }
                // Must run after the session exists, since it writes LoginTime into it and logs
                // this login for the book and user.
                SetLoginTime(modelUserAccount.FIDAB, modelUserAccount.FIDUser);
                Session[SessionName.Email] = user;
                // Adds the email to the application-wide user list shared by all sessions.
                SetApplication(user);

                Session["IsShowPurchaseSoft"] = comm.IsShowPurchaseSoft();
                Session["remainDay"] = comm.GetRemainDay();

                // Response.Redirect with the default argument ends the response, so no code after
                // a redirect runs.
                Response.Redirect(comm.GetIndexUrl());
            }
            else
                Response.Redirect(Zero.WebHelper.RequestHelper.GetPath() + "Main/Login.aspx");
        }

        /// <summary>
        /// Appends the email to the "UserList" entry in Application state, creating the list when
        /// it is absent; repeat calls for the same email add duplicate entries.
        /// </summary>
        private void SetApplication(string email)
        {
            // Application state is shared across requests, and this list instance is changed in
            // place before being stored back.
            var userList = (List<string>)Application["UserList"];
            if (userList == null)
            {
                userList = new List<string>();
            }
            userList.Add(email);
            Application["UserList"] = userList;
        }
        /// <summary>
        /// Sets the session LoginTime to the previous login and then records a new "Login"
        /// operation row with the current time, using its own context.
        /// </summary>
        private void SetLoginTime(long IDAB, long IDUser)
        {
            // Default for a first login: with no earlier "Login" row, the session keeps the
            // current time.
            Session[SessionName.LoginTime] = DateTime.Now;
            Entities db = new Entities();
            // The newest "Login" row for this book and user is read before the new row is
            // inserted, so it is the last earlier login, not this one. Example: an earlier login
            // on the 3rd and one now give LoginTime = the 3rd.
            var log = db.TOperate.Where(c => c.FIDAB == IDAB && c.FIDUser == IDUser && c.FType == "Login").OrderByDescending(c => c.FDate).FirstOrDefault();
            if (log != null) Session[SessionName.LoginTime] = log.FDate;

            // The new row is stored with an empty description so the next login can find it as the
            // most recent one.
            TOperate model = new TOperate();
            model.FIDAB = IDAB;
            model.FIDUser = IDUser;
            model.FType = "Login";
            model.FDate = DateTime.Now;
            model.FDesc = "";
            db.AddToTOperate(model);
            db.SaveChanges();
        }
    }
}
