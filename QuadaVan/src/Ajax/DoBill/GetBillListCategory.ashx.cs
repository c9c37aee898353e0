/*
 * Returns one page of bills as grid JSON. A QueryKeyBillList starts with defaults: session IDAB,
 * Expenses type, the widest date range, no number filter, 10 rows and page 1. Each default is
 * replaced by a request parameter when that parameter is present and, for rows and page, parses as
 * an integer. billService.GetBillCategoryList takes this key and returns the bills plus a second
 * key with the paging figures. Each bill becomes a JsonRow, and the response wraps them with page,
 * total and records from that returned key. The thread culture is set from the user's language
 * first, so dates are formatted in it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// GetBillListCategory 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetBillListCategory : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Both services are resolved again on each request. Because IsReusable is false, each
        /// instance serves only one request.
        /// </summary>
        ICommonInformation commonInformation;
        IBillService billService;
        public void ProcessRequest(HttpContext context)
        {
            commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            billService = Helper.getContainer().Resolve<BillService>();

            string lang = commonInformation.GetLanguage();
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lang);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);

            context.Response.ContentType = "text/plain";
            List<JsonRow> rowsets = new List<JsonRow>();
            Zero.Core.Model.QueryKeyBillList querykey = new Zero.Core.Model.QueryKeyBillList();
            // This placeholder is replaced by the out argument of GetBillCategoryList.
            Zero.Core.Model.QueryKeyBillList _getListQueryKey = new Zero.Core.Model.QueryKeyBillList();
            System.DateTime syzcSdate = DateTime.MinValue;
            System.DateTime syzcEdate = DateTime.MaxValue;
            string syzcNo = string.Empty;

            int rows = 0;
            int page = 1;


            querykey.IDAB = commonInformation.GetSessionIDAB();
            querykey.BusyType = Zero.Core.Infrastructure.BusinessType.Expenses;
            querykey.StartDate = System.DateTime.MinValue;
            querykey.EndDate = System.DateTime.MaxValue;
            querykey.No = string.Empty;
            querykey.RowNum = 10;
            querykey.Page = 1;
            // showBE defaults to "yes" when the request does not supply it.
            querykey.ShowBE = RequestHelper.GetString("showBE", "yes");     //状态类型

            if (string.IsNullOrEmpty(context.Request["rows"]) == false)
            {
                // A value that does not parse, such as rows=abc, leaves RowNum at 10. TryParse
                // zeroes the local, but RowNum is assigned only on success.
                if (int.TryParse(context.Request["rows"], out rows))
                {
                    querykey.RowNum = rows;
                }
            }
            if (string.IsNullOrEmpty(context.Request["page"]) == false)
            {
                if (int.TryParse(context.Request["page"], out page))
                {
                    querykey.Page = page;
                }
            }
            if (string.IsNullOrEmpty(context.Request["type"]) == false)
            {
                // The type is passed on as the raw request string, with no check.
                querykey.BusyType = context.Request["type"];
            }
            if (string.IsNullOrEmpty(context.Request["sdate"]) == false)
            {
                // Dates are converted by GetDateByString. Only a non-empty parameter narrows the
                // MinValue..MaxValue default.
                querykey.StartDate = commonInformation.GetDateByString(context.Request["sdate"].ToString());
            }
            if (string.IsNullOrEmpty(context.Request["edate"]) == false)
            {
                querykey.EndDate = commonInformation.GetDateByString(context.Request["edate"].ToString());
            }
            if (string.IsNullOrEmpty(context.Request["no"]) == false)
            {
                querykey.No = context.Request["no"].Trim();
            }

            // POS机或PDA对单据“拣货单”的“单号”处理
            if (string.IsNullOrEmpty(context.Request["NoFrom"]) == false)
            {
                // NoFrom and NoTo are set only when supplied and are trimmed like "no".
                querykey.NoFrom = context.Request["NoFrom"].Trim();
            }
            if (string.IsNullOrEmpty(context.Request["NoTo"]) == false)
            {
                querykey.NoTo = context.Request["NoTo"].Trim();
            }

                // The returned key, not the request, supplies the page, total and records sent
                // back.
                List<Zero.Core.Model.Bill> list = billService.GetBillCategoryList(querykey, out _getListQueryKey).ToList();
                ArrayList rowlist = new ArrayList();
                int jj = 0;

                foreach (Zero.Core.Model.Bill item in list)
                {
                    // A fresh ArrayList per bill gives each row its own cells. The order is an
                    // empty first column, then bill number, short date and bill id.
                    rowlist = new ArrayList();
                    rowlist.Add("");
                    rowlist.Add(item.NoBill);
                    // ToShortDateString uses the culture set above, so the format follows the
                    // user's language.
                    rowlist.Add(item.Date.ToShortDateString());
                    rowlist.Add(item.IDBill);

                    // The id is the 1-based position within this page: the third bill gets "3" on
                    // every page.
                    rowsets.Add(new JsonRow()
                    {
                        id = (jj + 1).ToString(),
                        cell = rowlist
                    });
                    jj++;
                }

            // userdata always carries the constant a = 100.
            context.Response.Write(Json.Get(new
            {
                page = _getListQueryKey.Page,
                total = _getListQueryKey.Total,
                records = _getListQueryKey.Records,
                rows = rowsets,
                userdata = new { a = 100 }
            }));
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

    }
}
