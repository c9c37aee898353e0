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
    /// 单据列表 (jqGrid: showBE, rows, page, type, sdate, edate, no, NoFrom, NoTo): [NoBill, Date, 往来单位, Amount, Tax, IDBill];
    /// 报价单 / 采购订单 (so / po) 取自 GetOrderList
    /// </summary>
    public class GetBillList : IHttpHandler, IRequiresSessionState
    {
        protected IBillService billService;

        public void ProcessRequest(HttpContext context)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            billService = Helper.getContainer().Resolve<BillService>();
            context.Response.ContentType = "text/plain";
            QueryKeyBillList qb = new QueryKeyBillList
            {
                IDAB = commonInformation.GetSessionIDAB(), BusyType = RequestHelper.GetString("type", BusinessType.Invoice), ShowBE = RequestHelper.GetString("showBE", "yes"),
                RowNum = RequestHelper.GetInt("rows", 10), Page = RequestHelper.GetInt("page", 1), No = RequestHelper.GetString("no", "").Trim(),
                NoFrom = RequestHelper.GetString("NoFrom", "").Trim(), NoTo = RequestHelper.GetString("NoTo", "").Trim(),
                StartDate = RequestHelper.GetString("sdate", "") == "" ? DateTime.MinValue : commonInformation.GetDateByString(RequestHelper.GetString("sdate", "")),
                EndDate = RequestHelper.GetString("edate", "") == "" ? DateTime.MaxValue : commonInformation.GetDateByString(RequestHelper.GetString("edate", ""))
            };
            QueryKeyBillList qbOld;
            List<JsonRow> rows = Rows(qb, out qbOld).ToList();
            context.Response.Write(Json.Get(new { page = qbOld.Page, total = qbOld.Total, records = qbOld.Records, rows = rows }));
        }

        protected virtual IEnumerable<JsonRow> Rows(QueryKeyBillList qb, out QueryKeyBillList qbOld)
        {
            bool order = qb.BusyType == BusinessType.Quotation || qb.BusyType == BusinessType.PurchaseOrder;
            IList<Bill> bills = order ? billService.GetOrderList(qb, out qbOld) : billService.GetBillList(qb, out qbOld);
            return bills.Select(c => new JsonRow { id = c.IDBill.ToString(), cell = new ArrayList { c.NoBill, c.Date.ToString("yyyy-MM-dd"), c.BEName, c.CurAmount, c.TaxAmount, c.IDBill } });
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
