/*
 * Returns one page of expense-type bills for the session's account book as grid JSON. A query
 * object is filled with defaults, overridden by any request parameters given, and passed to
 * billService.GetBillColorList. That call returns the bills and, through its out parameter, a
 * second query object carrying the paging figures. Each bill becomes a row of four cells, and the
 * paging figures come from the returned object, not from the one that was sent. The thread culture
 * is set from the user's language first, so the dates in the rows follow that language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetBillListColor : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Resolved again at the start of every request. IsReusable returns false, so ASP.NET does
        /// not reuse an instance, and these fields are not shared between requests.
        /// </summary>
        private ICommonInformation commonInformation;
        private IBillService billService;
        public void ProcessRequest(HttpContext context)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            billService = Helper.getContainer().Resolve<BillService>();
            //更改多语言
            string language = commonInformation.GetLanguage();
            // This must come before the loop, because ToShortDateString below formats with the
            // current culture. A language name that CultureInfo does not recognise throws here.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(language);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language);
            
            context.Response.ContentType = "text/plain";

            List<JsonRow> Detail = new List<JsonRow>();//json结果
            
            QueryKeyBillList query = new QueryKeyBillList();//搜索对象
            // Replaced by the out parameter of GetBillColorList. Its Page, Total and Records are
            // what the response reports.
            QueryKeyBillList queryKey = new QueryKeyBillList();//返回的搜索对象，For Paging
            DateTime MinValue = DateTime.MinValue;//日期搜索最小值
            DateTime MaxValue = DateTime.MaxValue;//日期搜索最大值
            string NoKey = string.Empty;//单号搜索关键字

            int rows = 0;//jqGrid返回行数
            int page = 1;//jqGrid当前页

            //For queryWhere
            query.IDAB = commonInformation.GetSessionIDAB();
            // Defaults are expenses, an unbounded date range, no number filter, and page 1 of 10
            // rows. Each can be overridden by the request parameters checked below.
            query.BusyType = Zero.Core.Infrastructure.BusinessType.Expenses;
            query.StartDate = DateTime.MinValue;
            query.EndDate = DateTime.MaxValue;
            query.No = string.Empty;
            query.RowNum = 10;
            query.Page = 1;
            query.ShowBE = RequestHelper.GetString("showBE", "yes");

            // A missing or non-numeric value leaves RowNum at 10. For example, rows=abc fails
            // TryParse, which sets rows to 0, but RowNum is only assigned on success.
            if (!string.IsNullOrEmpty(context.Request["rows"]))
            {
                if (int.TryParse(context.Request["rows"], out rows))
                {
                    query.RowNum = rows;
                }
            }
            if (!string.IsNullOrEmpty(context.Request["page"]))
            {
                if (int.TryParse(context.Request["page"], out page))
                {
                    query.Page = page;
                }
            }
            // The type string is used as given and replaces the expenses default.
            if (!string.IsNullOrEmpty(context.Request["type"]))
            {
                query.BusyType = context.Request["type"];
            }
            // When sdate or edate is absent, that end of the range stays at DateTime.MinValue or
            // MaxValue, so no bound applies on that side.
            if (!string.IsNullOrEmpty(context.Request["sdate"]))
            {
                query.StartDate = commonInformation.GetDateByString(context.Request["sdate"].ToString());
            }
            if (!string.IsNullOrEmpty(context.Request["edate"]))
            {
                query.EndDate = commonInformation.GetDateByString(context.Request["edate"].ToString());
            }
            if (!string.IsNullOrEmpty(context.Request["no"]))
            {
                query.No = context.Request["no"].Trim();
            }
            // NoFrom and NoTo get no value here when absent and keep whatever QueryKeyBillList
            // starts with.
            if (!string.IsNullOrEmpty(context.Request["NoFrom"]))
            {
                query.NoFrom = context.Request["NoFrom"].Trim();
            }
            if (!string.IsNullOrEmpty(context.Request["NoTo"]))
            {
                query.NoTo = context.Request["NoTo"].Trim();
            }

            List<Bill> list = billService.GetBillColorList(query, out queryKey).ToList();
            
            ArrayList ArrContent = new ArrayList();
            int countRecord = 0;//记录数量统计器

            foreach (Bill item in list)
            {
                // A fresh list per bill keeps the rows separate. Reusing one ArrayList would leave
                // every row pointing at the same cells.
                ArrContent = new ArrayList();
                ArrContent.Add("");
                ArrContent.Add(item.NoBill);
                ArrContent.Add(item.Date.ToShortDateString());
                ArrContent.Add(item.IDBill);
                // Cell order must match the grid columns: an empty string, the bill number, the
                // short date, then the bill ID. Row ids are 1-based positions within this page, so
                // a three-bill page gets "1", "2" and "3" on every page.
                Detail.Add(new JsonRow() { id = (countRecord + 1).ToString(), cell = ArrContent });
                countRecord++;
            }

            // page, total, records, and rows made of id/cell pairs is the shape jqGrid's default
            // JSON reader expects.
            context.Response.Write(Json.Get(new
            {
                page = queryKey.Page,
                total = queryKey.Total,
                records = queryKey.Records,
                rows = Detail,
                userdata = new { sumTotal = 100 }
            }));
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
