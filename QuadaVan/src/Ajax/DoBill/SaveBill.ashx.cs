using System;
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
    /// 保存单据: type = inv / pur (销售、采购; IDAcctSettle 为现金单的收付款科目; consign = 1 为寄售), exp 费用, vou 凭证, qtvou 一站式记账.
    /// 单头来自表单, 分录来自 Session (AddAcctEntries / AddInvEntries)
    /// </summary>
    public class SaveBill : IHttpHandler, IRequiresSessionState
    {
        private ICommonInformation commonInformation;
        private IBillService billService;
        private IAccountService accountService;

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            billService = Helper.getContainer().Resolve<BillService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            string type = RequestHelper.GetString("type", BusinessType.Invoice);
            try
            {
                string answer;
                if (type == BusinessType.Invoice)
                {
                    answer = Save(new Invoice(), type, AccountNature.AccountsReceivable, AccountNature.TaxPayable);
                }
                else if (type == BusinessType.Purchase)
                {
                    answer = Save(new Purchase(), type, AccountNature.AccountsPayable, AccountNature.TaxReceivable);
                }
                else if (type == BusinessType.Expenses)
                {
                    answer = Save(new Expense(), type, AccountNature.AccruedExpenses, AccountNature.TaxReceivable);
                }
                else if (type == BusinessType.Voucher)
                {
                    answer = Save(new AccountingInput(), type, "", "");
                }
                else
                {
                    answer = Save(new GeneralAccounting(), BusinessType.QTVoucher, "", "");
                }
                context.Response.Write(answer);
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(ex.Message, "")));
            }
        }

        private string Save<T>(T bill, string type, string arapNature, string taxNature) where T : Bill
        {
            long IDAB = commonInformation.GetSessionIDAB();
            bill.IDAB = IDAB;
            bill.BillType = type;
            string error = ReadHead(bill, commonInformation, () => Repeated(bill, billService));
            bill.AccountEntries = commonInformation.GetAccountEntries(type);
            bill.InventoryEntries = commonInformation.GetInventoryEntries(type);
            BillJson total = commonInformation.GetBillTotal(type, bill.Rate, bill.TaxRate, 0);
            if (error == null && !bill.AccountEntries.Any(c => c.EntryType == EntryType.Common))
            {
                error = Resources.InventoryText.MsgNoEntry;
            }
            if (error == null && type == BusinessType.Voucher && bill.AccountEntries.Sum(c => c.DC == 0 ? c.Amount : c.Amount * c.DC) != 0)
            {
                error = Resources.Messages.EqualInOut;
            }
            if (error != null)
            {
                return Json.Get(JsonHelper.GetErrorJson(error, ""));
            }
            bill.Amount = total.Total;
            bill.CurAmount = total.CurTotal;
            bill.TaxAmount = total.GSTTotal;
            bill.IDAcctBalance = RequestHelper.GetLong("IDAcctBalance", 0);
            if (arapNature != "")
            {
                bill.IDAcctARAP = commonInformation.GetDefaultAccountID(IDAB, arapNature);
                bill.IDAcctTax = commonInformation.GetDefaultAccountID(IDAB, taxNature);
                // 现金单: 以收付款科目结清全额
                long IDAcctSettle = RequestHelper.GetLong("IDAcctSettle", 0);
                if (IDAcctSettle > 0)
                {
                    bill.AccountEntries.RemoveAll(c => c.EntryType == EntryType.Settle);
                    bill.AccountEntries.Add(new BillEntryAccount { EntryID = bill.AccountEntries.Select(c => c.EntryID).DefaultIfEmpty().Max() + 1, EntryType = EntryType.Settle,
                        IDAcct = IDAcctSettle, Desc = bill.Desc, CurAmount = total.CurTotal + total.GSTTotal,
                        Amount = Math.Round((total.CurTotal + total.GSTTotal) / bill.Rate, 2) });
                }
            }
            foreach (BillEntryAccount entry in bill.AccountEntries.Where(c => string.IsNullOrEmpty(c.NoNature)))
            {
                entry.NoNature = accountService.GetAccount(IDAB, entry.IDAcct).NONature;
            }
            bool isNew = bill.IDBill <= 0;
            MessageJson message;
            long id = billService.SaveBill(bill, out message, RequestHelper.GetInt("consign", 0) == 1);
            if (id > 0)
            {
                if (isNew)
                {
                    SetNextNumber(IDAB, type, BusinessItem.LastNo, bill.NoBill);
                    SetNextNumber(IDAB, type, BusinessItem.DeliveryNO, bill.DeliveryNO);
                    SetNextNumber(IDAB, type, BusinessItem.PackingListNO, bill.PackingListNO);
                }
                commonInformation.SetAccountEntries(type, null);
                commonInformation.SetInventoryEntries(type, null);
            }
            return Json.Get(new AjaxResult<string, MessageJson>(message.Key, message));
        }

        // 单头: 编号不能为空或重复 (repeated), 日期须在 GetStartDate/GetEndDate 之内; 返回第一个错误
        public static string ReadHead(Bill bill, ICommonInformation commonInformation, Func<bool> repeated)
        {
            bill.IDBill = RequestHelper.GetLong("IDBill", 0);
            bill.NoBill = RequestHelper.GetString("NO", "").Trim();
            bill.Date = RequestHelper.GetDateTime("Date", DateTime.Now).Date;
            bill.Cur = RequestHelper.GetString("cur", "");
            bill.NatureCur = Helper.getContainer().Resolve<CurrencyService>().GetSystemCurrency(bill.IDAB).Cur;
            bill.Cur = bill.Cur == "" ? bill.NatureCur : bill.Cur;
            bill.Rate = RequestHelper.GetDecimal("rate", 1);
            bill.TaxRate = RequestHelper.GetDecimal("gst", 0);
            bill.Desc = RequestHelper.GetString("Desc", "");
            bill.CreditTerm = RequestHelper.GetInt("CreditTerm", 0);
            bill.IDEmp = RequestHelper.GetLong("IDEmp", 0);
            bill.IDProj = RequestHelper.GetLong("IDProj", 0);
            bill.OrderNO = RequestHelper.GetString("OrderNO", "");
            bill.BEOrderNO = RequestHelper.GetString("BEOrderNO", "");
            bill.DeliveryNO = RequestHelper.GetString("DeliveryNO", "");
            bill.PackingListNO = RequestHelper.GetString("PackingListNO", "");
            bill.UserNo = commonInformation.GetSessionUserNo();
            // 往来单位: 其 id, 或其名称 (客户 -1, 供应商, 费用商); 没有往来单位 (现金单) 为 -1, 如报表所读
            bill.IDBE = RequestHelper.GetLong("IDBE", -1);
            if (bill.IDBE <= 0 && RequestHelper.GetString("BEName", "") != "")
            {
                string kind = bill.BillType;
                short type = kind == BusinessType.Invoice || kind == BusinessType.Receipt || kind == BusinessType.Quotation ? (short)-1
                    : kind == BusinessType.Purchase || kind == BusinessType.Payment || kind == BusinessType.PurchaseOrder ? BusinessType.Supplier : BusinessType.Vendor;
                BusinessEntity be = Helper.getContainer().Resolve<BusinessEntityService>().GetBusinessEntity(bill.IDAB, type, RequestHelper.GetString("BEName", ""));
                bill.IDBE = be == null ? -1 : be.IDBE;
            }
            bill.IsRecurring = RequestHelper.GetShort("IsRecurring", 0);
            bill.Frequency = RequestHelper.GetString("Frequency", "monthly");
            bill.RecurringDesc = RequestHelper.GetString("RecurringDesc", "");
            bill.Start = bill.Date;
            bill.End = RequestHelper.GetDateTime("End", bill.Date).Date;
            if (bill.NoBill == "")
            {
                return Resources.InventoryText.MsgEmptyNo;
            }
            if (repeated())
            {
                return Resources.InventoryText.MsgRepeatNo;
            }
            if (bill.Date < commonInformation.GetStartDate() || bill.Date > commonInformation.GetEndDate())
            {
                return string.Format("The date must be between {0:yyyy-MM-dd} and {1:yyyy-MM-dd}.", commonInformation.GetStartDate(), commonInformation.GetEndDate());
            }
            return null;
        }

        // 编号已为同类的另一张单据所用
        public static bool Repeated(Bill bill, IBillService billService)
        {
            if (RequestHelper.GetInt("consign", 0) == 1)
            {
                return billService.BillIsExist(bill.IDAB, bill.BillType, bill.NoBill, true) && !new Zero.DatabaseProvider.Entities().TConsign.Any(c => c.FIDAB == bill.IDAB && c.FIDBill == bill.IDBill && c.FNoBill == bill.NoBill);
            }
            return billService.BillIsExist(bill.IDAB, bill.BillType, bill.NoBill) && (bill.IDBill <= 0 || billService.GetBillById(bill.IDAB, bill.IDBill).NoBill != bill.NoBill);
        }

        // 新单据保存后, 记下下一个编号 (SystemProfile)
        public static void SetNextNumber(long IDAB, string type, string key, string no)
        {
            if (string.IsNullOrEmpty(no))
            {
                return;
            }
            ISystemProfileService systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            SystemProfile profile = systemProfileService.GetSystemProfile(IDAB, type, key) ?? new SystemProfile { IDAB = IDAB, SystemType = type, Key = key };
            profile.Value = Common.GetNextNumber(no);
            systemProfileService.SaveSystemProfile(profile);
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
