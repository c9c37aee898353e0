using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Web;
using System.Web.SessionState;
using Resources;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// What the allocation saves and deletes by category, colour and location share with SaveSizeBill and DeleteSizeBill
    /// </summary>
    public static class AllocationBill
    {
        // 帳套, with the culture of the user's language (as SaveSizeBill)
        public static long Start(HttpContext context)
        {
            ICommonInformation service = Helper.getContainer().Resolve<CommonInformation>();
            string Language = service.GetLanguage();
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Language);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Language);
            context.Response.ContentType = "text/plain";
            return service.GetSessionIDAB();
        }

        // SaveSizeBill's save of a bill of another kind: its refusals, then in one scope save(entity, IDAB, billID, no, date, the
        // session's entries) writes the head and its entries anew and tells whether the bill is new (it takes the next number
        // of systemType); the stock items' own ids come from the form's txt_{IDInv} through set
        public static void Save<TEntry>(HttpContext context, string sessionName, string systemType, Func<Entities, long, string, long, bool> repeated,
            Func<Entities, long, long, string, DateTime, List<TEntry>, bool> save, Action<TInventory, long> set)
        {
            Entities entity = new Entities();
            long IDAB = Start(context);
            string no = RequestHelper.GetString("NO", "");
            long billID = RequestHelper.GetLong("IDBill", 0);
            var entries = context.Session[sessionName] as List<TEntry> ?? new List<TEntry>();
            string message = entries.Count <= 0 ? InventoryText.MsgEmptyInventory : no == "" ? InventoryText.MsgEmptyNo : repeated(entity, IDAB, no, billID) ? InventoryText.MsgRepeatNo : null;
            if (message != null)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(message, "")));
                return;
            }
            using (TransactionScope transactionScope = new TransactionScope())
            {
                if (save(entity, IDAB, billID, no, RequestHelper.GetDateTime("Date", DateTime.Now.Date), entries))
                {
                    SaveBill.SetNextNumber(IDAB, systemType, BusinessItem.LastNo, no);
                }
                foreach (var item in entity.TInventory.Where(c => c.FIDAB == IDAB))
                {
                    long id = RequestHelper.GetLong("txt_" + item.FIDInv, 0);
                    if (id > 0)
                    {
                        set(item, id);
                    }
                }
                entity.SaveChanges();
                transactionScope.Complete();
            }
            // 清除session
            context.Session[sessionName] = null;
            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson("success")));
        }

        // 刪除帳單舊資料 and saves the head
        public static void Clear(Entities entity, IEnumerable<object> old)
        {
            foreach (var row in old.ToList())
            {
                entity.DeleteObject(row);
            }
            entity.SaveChanges();
        }

        // removes the rows of bill ID of the company's tables, as DeleteSizeBill
        public static void Delete(HttpContext context, Func<Entities, long, long, IEnumerable<object>[]> rows)
        {
            context.Response.ContentType = "text/plain";
            Entities entity = new Entities();
            long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
            long BillID = RequestHelper.GetLong("ID", 0);
            if (BillID > 0)
            {
                using (var scope = new TransactionScope())
                {
                    foreach (var table in rows(entity, IDAB, BillID))
                    {
                        foreach (var row in table.ToList())
                        {
                            entity.DeleteObject(row);
                        }
                    }
                    entity.SaveChanges();
                    scope.Complete();
                }
            }
            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson("success")));
        }
    }

    /// <summary>
    /// The jqGrid list of an allocation document kind, as GetBillListColor: [NoBill, Date, IDBill] rows
    /// </summary>
    public abstract class AllocationBillList : IHttpHandler, IRequiresSessionState
    {
        protected abstract IList<Bill> GetList(IBillService billService, QueryKeyBillList query, out QueryKeyBillList queryKey);

        public void ProcessRequest(HttpContext context)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            QueryKeyBillList query = new QueryKeyBillList
            {
                IDAB = AllocationBill.Start(context),
                BusyType = RequestHelper.GetString("type", BusinessType.Expenses),
                StartDate = string.IsNullOrEmpty(context.Request["sdate"]) ? DateTime.MinValue : commonInformation.GetDateByString(context.Request["sdate"]),
                EndDate = string.IsNullOrEmpty(context.Request["edate"]) ? DateTime.MaxValue : commonInformation.GetDateByString(context.Request["edate"]),
                No = RequestHelper.GetString("no", "").Trim(),
                NoFrom = RequestHelper.GetString("NoFrom", "").Trim(),
                NoTo = RequestHelper.GetString("NoTo", "").Trim(),
                RowNum = RequestHelper.GetInt("rows", 10),
                Page = RequestHelper.GetInt("page", 1),
                ShowBE = RequestHelper.GetString("showBE", "yes")
            };
            QueryKeyBillList queryKey;
            var rows = GetList(Helper.getContainer().Resolve<BillService>(), query, out queryKey).Select((item, i) => new JsonRow
            {
                id = (i + 1).ToString(),
                cell = new ArrayList { "", item.NoBill, item.Date.ToShortDateString(), item.IDBill }
            }).ToList();
            context.Response.Write(Json.Get(new { page = queryKey.Page, total = queryKey.Total, records = queryKey.Records, rows = rows, userdata = new { a = 100 } }));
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
