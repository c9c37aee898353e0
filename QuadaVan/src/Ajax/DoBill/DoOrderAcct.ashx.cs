using System;
using System.Collections;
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
    /// 报价单 / 采购订单的分录 (Session): oper = Add (EntryID, IDAccount, Desc, Amount; 同一 EntryID 即修改) 返回合计,
    /// Get 返回表格 [账户, Desc, Amount, EntryID]; 其存货明细见 DoOrderInv
    /// </summary>
    public class DoOrderAcct : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            string type = RequestHelper.GetString("type", BusinessType.Quotation);
            List<OrderEntryAccount> entries = commonInformation.GetOrderAccountEntries(type);
            if (RequestHelper.GetString("oper", "") == "Get")
            {
                IAccountService accountService = Helper.getContainer().Resolve<AccountService>();
                long IDAB = commonInformation.GetSessionIDAB();
                var rows = entries.OrderBy(c => c.EntryID).Select(c => new { c, account = accountService.GetAccount(IDAB, c.IDAcct) }).Select(e => new JsonRow { id = e.c.EntryID.ToString(),
                    cell = new ArrayList { e.account.NO + " " + e.account.Name, e.c.Desc, e.c.Amount, e.c.EntryID } }).ToList();
                context.Response.Write(Json.Get(new { total = 1, page = 1, records = rows.Count, rows = rows, userdata = new { Amount = entries.Sum(c => c.Amount) } }));
                return;
            }
            OrderEntryAccount entry = new OrderEntryAccount { EntryID = RequestHelper.GetLong("EntryID", 0), EntryType = EntryType.Common, IDAcct = RequestHelper.GetLong("IDAccount", 0),
                Desc = RequestHelper.GetString("Desc", ""), Amount = RequestHelper.GetDecimal("Amount", 0) };
            entries.RemoveAll(c => c.EntryID == entry.EntryID);
            entries.Add(entry);
            commonInformation.SetOrderAccountEntries(type, entries);
            context.Response.Write(Json.Get(new AjaxResult<string, BillJson>(JsonCallBackType.Success, commonInformation.GetOrderTotal("type", "rate", "gst", entry.EntryID))));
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
