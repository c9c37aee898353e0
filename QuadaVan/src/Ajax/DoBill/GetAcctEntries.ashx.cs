/*
 * Returns the account lines of the bill being edited as grid JSON, filtered by the requested entry
 * type. For the type "con", the purchase lines are read straight from session state through
 * GetConAccountEntries. Every other type goes through the common-information object. GetJsonByList
 * then builds one row per line, looks up each account's number and name, flags lines that have
 * linked inventory lines, and adds the amount total as userdata. Both service fields are resolved
 * at the start of each request and must be set before GetJsonByList runs.
 */
using System;
using System.Web;
using System.Web.Services;
                                                               using Zero.WebHelper;
using System.Collections;
using Zero.Core.Model;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Transactions;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// 明细账信息列表
    /// </summary>
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [WebService(Namespace = "http://tempuri.org/")]
    public class GetAcctEntries : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// This field and the next are set in ProcessRequest and read by GetJsonByList. IsReusable
        /// is false, so each request fills them on its own handler instance.
        /// </summary>
        private ICommonInformation commonInformation;
        private IAccountService accountService;
        public void ProcessRequest(HttpContext context)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            context.Response.ContentType = "text/plain";
            string type = RequestHelper.GetString("type", BusinessType.Invoice);
            // Defaults to EntryType.Common when the request gives no entryType.
            short entryType = RequestHelper.GetShort("entryType", EntryType.Common);

            List<BillEntryAccount> BillAccountEntries;

            if (type == "con")
            {
                // The "con" type reads the purchase session list, but the literal string "con" is
                // passed on to GetJsonByList. That method therefore loads no inventory lines, and
                // every row gets an inventory flag of 0.
                BillAccountEntries = GetConAccountEntries(BusinessType.Purchase).Where(c => c.EntryType == entryType).ToList();
                string strJson = GetJsonByList(BillAccountEntries, type);
                context.Response.Write(strJson);
            }
            else
            {
                BillAccountEntries = commonInformation.GetAccountEntries(type).Where(c => c.EntryType == entryType).ToList();
                string strJson = GetJsonByList(BillAccountEntries, type);
                context.Response.Write(strJson);
            }
        }
        /// <summary>
        /// Maps a business type to its session key and returns the list stored under that key. An
        /// empty or unrecognised type returns a new empty list without touching the session.
        /// </summary>
        public List<BillEntryAccount> GetConAccountEntries(string type)
        {
            string name = "";
            List<BillEntryAccount> BillAccountEntries = new List<BillEntryAccount>();
            if (string.IsNullOrEmpty(type))
            {
                return BillAccountEntries;
            }
            if (type == BusinessType.Invoice)
            {
                name = SessionName.SalesEntries;
            }
            else if (type == BusinessType.Purchase)
            {
                name = SessionName.PurchaseEntries;
            }
            else if (type == BusinessType.Receipt)
            {
                name = SessionName.ReceiptEntries;
            }
            else if (type == BusinessType.Payment)
            {
                name = SessionName.PaymentEntries;
            }
            else if (type == BusinessType.PaymentExp)
            {
                name = SessionName.PaymentExpEntries;
            }
            else if (type == BusinessType.ReceiptDe)
            {
                name = SessionName.ReceiptDeEntries;
            }
            else if (type == BusinessType.PaymentDe)
            {
                name = SessionName.PaymentDeEntries;
            }
            else if (type == BusinessType.PaymentExpDe)
            {
                name = SessionName.PaymentExpDeEntries;
            }
            else if (type == BusinessType.Expenses)
            {
                name = SessionName.ExpenseEntries;
            }   
            else if (type == BusinessType.Voucher)
            {
                name = SessionName.VoucherEntries;
            }
            else if(type == BusinessType.QTVoucher)
            {
                name = SessionName.GeneralAccountingEntries;
            }
            else
            {
                return BillAccountEntries;
            }
            // When nothing is stored under the key, the freshly created empty list is returned.
            if (System.Web.HttpContext.Current.Session[name] != null)
            {
                BillAccountEntries = (List<BillEntryAccount>)System.Web.HttpContext.Current.Session[name];
            }
            else
            {
                BillAccountEntries.Clear();
            }
            return BillAccountEntries;
        }
        /// <summary>
        /// Builds grid JSON with total, page, records, rows and userdata. An empty list returns
        /// Json.Get("") instead of a grid object.
        /// </summary>
        private string GetJsonByList(List<BillEntryAccount> BillAccountEntries, string type)
        {
            if (BillAccountEntries.Count <= 0)
            {
                return Json.Get("");
            }
            StringBuilder sb = new StringBuilder();
            decimal amountTotal = 0;
            List<JsonRow> AccountRows = new List<JsonRow>();
            JsonRow row = null;
            int i = 1;
            string isIn = "0";
            List<BillEntryInv> inventoryEntryes = null;
            // Inventory lines are only loaded for Invoice and Purchase bills. For any other type
            // this stays null, and every row's inventory flag stays 0.
            if (type == BusinessType.Invoice || type == BusinessType.Purchase)
            {
                inventoryEntryes = commonInformation.GetInventoryEntries(type);
            }

            // The session's IDAB value scopes every account lookup in the loop.
            long IDAB = commonInformation.GetSessionIDAB();
            // Rows are emitted sorted by EntryID, whatever order the list holds.
            foreach (var entry in BillAccountEntries.OrderBy(q => q.EntryID))
            {
                row = new JsonRow();
                isIn = "0";
                row.id = entry.EntryID.ToString();
                row.cell = new ArrayList();
                // The cell order fixes the columns: a blank first cell, account number and name,
                // Desc, DisAmount, Discount, Amount, EntryID, EntryType, RefNo, SettleType,
                // NoNature, the inventory flag, a blank IsCost and IDAcct, 14 cells in all.
                // Inserting or reordering a cell shifts every later column for whatever reads the
                // response.
                row.cell.Add("");

                // Each line triggers its own account lookup.
                var q = accountService.GetAccount(IDAB, entry.IDAcct);
                row.cell.Add(q.NO + " " + q.Name);
                row.cell.Add(entry.Desc);
                row.cell.Add(entry.DisAmount);
                row.cell.Add(entry.Discount);
                row.cell.Add(entry.Amount);
                row.cell.Add(entry.EntryID.ToString());
                row.cell.Add(entry.EntryType.ToString());
                row.cell.Add(entry.RefNo);
                row.cell.Add(entry.SettleType);
                row.cell.Add(entry.NoNature);

                //判断销售明细明细中是否有存货
                if (inventoryEntryes != null && inventoryEntryes.Count > 0)
                {
                    // A line is flagged when at least one inventory line carries its EntryID as
                    // AccountEntryID.
                    int resultNum = inventoryEntryes.Where(c => c.AccountEntryID == entry.EntryID).Count();
                    if (resultNum > 0)
                    {
                        isIn = "1";
                    }
                }

                row.cell.Add(isIn);//存在存货列为1
                row.cell.Add("");//IsCost
                row.cell.Add(entry.IDAcct);
                AccountRows.Add(row);
                i++;
                // Amount is summed over all rows. For example, lines of 100 and 50.5 give a
                // userdata Amount of 150.5.
                amountTotal = amountTotal + entry.Amount;
            }
            if (AccountRows.Count > 0)
            {
                // total is the number of lines, while page and records are fixed at 1.
                return Json.Get(new
                {
                    total = BillAccountEntries.Count,
                    page = 1,
                    records = 1,
                    rows = AccountRows,
                    userdata = new
                    {
                        Amount = amountTotal
                    }
                });
            }
            else
            {
                return Json.Get(new
                {
                    total = BillAccountEntries.Count,
                    page = 1,
                    records = 1,
                    rows = "[]",
                    userdata = new
                    {
                        Amount = amountTotal
                    }
                });
            }

        }
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
