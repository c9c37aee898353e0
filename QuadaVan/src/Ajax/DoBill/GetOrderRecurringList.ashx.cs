/*
 * Returns one page of recurring orders as JSON for a grid. ProcessRequest resolves the services,
 * sets the thread culture and stores the context in fields, then calls OrderRecurringList. That
 * method reads filters from the request into a QueryKeyBillList, asks the bill service for
 * matching orders and shapes each order into a row. The service also fills a second query object,
 * and its page, total and records values become the paging part of the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Globalization;

using System.Web;
using System.Web.SessionState;
using System.Web.Services;

using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using System.Collections;
using Zero.Core.Services;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetOrderRecurringList : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// These fields are set per request in ProcessRequest and read by OrderRecurringList, which
        /// must therefore run after it. IsReusable returns false, so one instance never serves two
        /// requests.
        /// </summary>
        private HttpContext _context;

        private ICommonInformation commonInformation;
        private IBillService billService;


        public void ProcessRequest(HttpContext context)
        {
            commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            billService = Zero.WebHelper.Helper.getContainer().Resolve<BillService>();

            var language = commonInformation.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            _context = context;
            context.Response.ContentType = "text/plain";
            context.Response.Write(OrderRecurringList());
        }

        public string OrderRecurringList()
        {
            var orders = new List<JsonRow>();
            QueryKeyBillList qb = new QueryKeyBillList();
            QueryKeyBillList qbOld = new QueryKeyBillList();

            DateTime minDateTime = DateTime.MinValue;
            DateTime maxDateTime = DateTime.MaxValue;

            string strKeyTemp = string.Empty;
            int intTemp = 0;
            int intPage = 1;

            // The defaults are all dates, ten rows, page one and Expenses, so any filter missing
            // from the request keeps its default.
            qb.IDAB = commonInformation.GetSessionIDAB();
            qb.BusyType = BusinessType.Expenses;
            qb.StartDate = DateTime.MinValue;
            qb.EndDate = DateTime.MaxValue;
            qb.No = string.Empty;
            qb.RowNum = 10;
            qb.Page = 1;

            qb.ShowBE = RequestHelper.GetString("showBE", "yes");

            // A rows or page value that does not parse as an integer is ignored and the default is
            // kept. For page, TryParse sets intPage to 0, but qb.Page stays at 1.
            if (!string.IsNullOrEmpty(_context.Request["rows"]))
            {
                if (int.TryParse(_context.Request["rows"], out intTemp))
                {
                    qb.RowNum = intTemp;
                }
            }

            if (!string.IsNullOrEmpty(_context.Request["page"]))
            {
                if (int.TryParse(_context.Request["page"], out intPage))
                {
                    qb.Page = intPage;
                }
            }

            if (!string.IsNullOrEmpty(_context.Request["type"]))
            {
                qb.BusyType = _context.Request["type"];
            }

            // Dates go through GetDateByString; an empty sdate or edate keeps the open MinValue or
            // MaxValue bound.
            if (!string.IsNullOrEmpty(_context.Request["sdate"]))
            {
                qb.StartDate = commonInformation.GetDateByString(_context.Request["sdate"].ToString());
            }

            if (!string.IsNullOrEmpty(_context.Request["edate"]))
            {
                qb.EndDate = commonInformation.GetDateByString(_context.Request["edate"].ToString());
            }

            if (!string.IsNullOrEmpty(_context.Request["no"]))
            {
                qb.No = _context.Request["no"].Trim();
            }

            if (!string.IsNullOrEmpty(_context.Request["NoFrom"]))
            {
                qb.NoFrom = _context.Request["NoFrom"].Trim();
            }

            if (!string.IsNullOrEmpty(_context.Request["NoTo"]))
            {
                qb.NoTo = _context.Request["NoTo"].Trim();
            }

            // The service returns qbOld carrying the paging figures used in the reply; qb is not
            // read again after this call.
            List<Order> orderList =  billService.GetOrderRecurringList(qb,out qbOld).ToList();

            var ar = new ArrayList();

            var n = 0;

            foreach (var o in orderList)
            {
                ar = new ArrayList();
                ar.Add("");
                ar.Add(o.NoOrder);
                ar.Add(o.RecurringDesc);

                // Only the exact string "weekly" gets the weekly label; any other frequency,
                // including null, is shown as monthly.
                if (o.Frequency == "weekly")
                {
                    ar.Add(Resources.InventoryText.Weekly);
                }
                else
                {
                    ar.Add(Resources.InventoryText.Monthly);
                }

                // Short date strings follow the thread culture set in ProcessRequest.
                ar.Add(o.Start.ToShortDateString());
                ar.Add(o.End.ToShortDateString());
                ar.Add(o.IDOrder);

                // Row ids are 1-based positions within this page, so the third order gets id "3"
                // whatever page was asked for. The real key travels as IDOrder in the last cell,
                // after a blank first cell.
                orders.Add(new JsonRow { id = (n + 1).ToString(), cell = ar });

                n++;
            }

            return Json.Get(new
            {
                page = qbOld.Page,
                total = qbOld.Total,
                records = qbOld.Records,
                rows = orders,
                costtime = 100
            });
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
