using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// 保存收款 / 付款 (type = recpt, pay, payexp): 表单中各未结单据的本次结算额 pay_{IDBill} 与退回数量 ret_{IDBillEntryInv},
    /// 经收付款科目 IDAcctSettle
    /// </summary>
    public class SaveSettle : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            string type = RequestHelper.GetString("type", BusinessType.Receipt);
            try
            {
                if (type == BusinessType.Receipt)
                {
                    context.Response.Write(Save(new Receipt(), type, AccountNature.AccountsReceivable, AccountNature.SalesReturn, AccountNature.TaxPayable, Resources.Messages.InputReceiptDetails));
                }
                else if (type == BusinessType.Payment)
                {
                    context.Response.Write(Save(new Payment(), type, AccountNature.AccountsPayable, AccountNature.PurchasesReturn, AccountNature.TaxReceivable, Resources.Messages.InputPaymentDetails));
                }
                else
                {
                    context.Response.Write(Save(new PaymentExp(), BusinessType.PaymentExp, AccountNature.AccruedExpenses, AccountNature.PurchasesReturn, AccountNature.TaxReceivable, Resources.Messages.InputPaymentDetails));
                }
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(ex.Message, "")));
            }
        }

        private string Save<T>(T bill, string type, string arapNature, string returnNature, string taxNature, string noDetails) where T : Bill
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IBillService billService = Helper.getContainer().Resolve<BillService>();
            bill.IDAB = commonInformation.GetSessionIDAB();
            bill.BillType = type;
            string error = SaveBill.ReadHead(bill, commonInformation, () => SaveBill.Repeated(bill, billService));
            bill.IDAcctARAP = commonInformation.GetDefaultAccountID(bill.IDAB, arapNature);
            bill.IDAcctReturn = commonInformation.GetDefaultAccountID(bill.IDAB, returnNature);
            bill.IDAcctTax = commonInformation.GetDefaultAccountID(bill.IDAB, taxNature);
            bill.AccountEntries = new List<BillEntryAccount>();
            bill.InventoryEntries = new List<BillEntryInv>();
            IList<Bill> openBills = billService.GetBillReturnable(new QueryKeyBillSettlement { IDAB = bill.IDAB, IDBE = bill.IDBE, IDBill = bill.IDBill, SettleType = type, Cur = bill.Cur });
            foreach (Bill open in openBills ?? new List<Bill>())
            {
                decimal amount = RequestHelper.GetDecimal("pay_" + open.IDBill, 0);
                if (amount != 0)
                {
                    bill.AccountEntries.Add(new BillEntryAccount { EntryID = bill.AccountEntries.Count + 1, EntryType = EntryType.Common, IDBill = open.IDBill, IDAcct = bill.IDAcctARAP, Amount = amount, Desc = "" });
                }
                foreach (BillEntryInv item in billService.GetBillEntryInvReturnable(bill.IDAB, open.IDBill))
                {
                    decimal qty = RequestHelper.GetDecimal("ret_" + item.IDBillEntryInv, 0);
                    if (qty > 0)
                    {
                        bill.InventoryEntries.Add(new BillEntryInv { IDBillEntryInv = item.IDBillEntryInv, Qty = qty });
                    }
                }
            }
            if (error == null && bill.AccountEntries.Count == 0 && bill.InventoryEntries.Count == 0)
            {
                error = noDetails;
            }
            if (error != null)
            {
                return Json.Get(JsonHelper.GetErrorJson(error, ""));
            }
            decimal paid = bill.AccountEntries.Sum(c => c.Amount);
            if (paid != 0)
            {
                bill.AccountEntries.Add(new BillEntryAccount { EntryID = bill.AccountEntries.Count + 1, EntryType = EntryType.Settle, IDAcct = RequestHelper.GetLong("IDAcctSettle", 0), Amount = paid, Desc = bill.Desc });
            }
            bool isNew = bill.IDBill <= 0;
            MessageJson message;
            long id = billService.SaveSettle(bill, out message);
            if (id > 0 && isNew)
            {
                SaveBill.SetNextNumber(bill.IDAB, type, BusinessItem.LastNo, bill.NoBill);
            }
            return Json.Get(new AjaxResult<string, MessageJson>(message.Key, message));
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
