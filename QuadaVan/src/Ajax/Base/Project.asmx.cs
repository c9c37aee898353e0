/*
 * Returns one page of projects for the value from ci.GetSessionIDAB as grid JSON, after switching
 * the thread culture to the language from ci.GetLanguage. Filtering uses the same range or text
 * search on FNO and FName, and total is counted before paging. Each project becomes a row of
 * budget figures, formatted dates, the description and FIDProj.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Unity;
using System.Threading;
using System.Globalization;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// Project 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Project : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            Entities db = new Entities();
            ICommonInformation ci = Helper.getContainer().Resolve<CommonInformation>();
            string Language = ci.GetLanguage();
            // The culture is set before the rows are built because ToShortDateString below formats
            // with the current culture, so the date text follows the session language.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Language);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Language);

            context.Response.ContentType = "text/plain";
            List<JsonRow> rows = new List<JsonRow>();

            long IDAB = ci.GetSessionIDAB();

            int page = RequestHelper.GetInt("page", 1);
            int size = RequestHelper.GetInt("rows", 10);

            var list = db.TProject.Where(c => c.FIDAB == IDAB);

            // rangeNo bounds FNO inclusively on string order, with empty bounds ignored; otherwise
            // no is matched as a substring of FNO or FName.
            if (RequestHelper.GetString("searchType", "") == "rangeNo")
            {
                string from = RequestHelper.GetString("NoFrom","");
                if (from != "")
                {
                    list = list.Where(c => c.FNO.CompareTo(from) >= 0);
                }

                string to = RequestHelper.GetString("NoTo","");
                if (to != "")
                {
                    list = list.Where(c => c.FNO.CompareTo(to) <= 0);
                }
            }
            else
            {
                string no = RequestHelper.GetString("no","");
                if (no != "")
                {
                    list = list.Where(c => c.FNO.Contains(no) || c.FName.Contains(no));
                }
            }

            int total = list.Count();
            // Page 2 with rows 10 skips 10 and takes the next 10 of the FNO-ordered matches.
            var data_list = list.OrderBy(c => c.FNO).Skip((page - 1) * size).Take(size);

            ArrayList temp;
            int i = 0;
            foreach (var p in data_list)
            {
                temp = new ArrayList();
                temp.Add(""); //占位符
                temp.Add(p.FNO);
                temp.Add(p.FName);
                temp.Add(p.FBudgetRevenue);
                temp.Add(p.FBudgetCost);
                // Dates on or before 1 January 1900 are sent as empty text instead of a date. This
                // includes a null date, which GetValueOrDefault turns into DateTime.MinValue.
                if (p.FStartDate.GetValueOrDefault() <= new DateTime(1900, 1, 1))
                {
                    temp.Add("");
                }
                else
                {
                    temp.Add(p.FStartDate.GetValueOrDefault().ToShortDateString());
                }

                if (p.FEndDate.GetValueOrDefault() <= new DateTime(1900, 1, 1))
                {
                    temp.Add("");
                }
                else
                {
                    temp.Add(p.FEndDate.GetValueOrDefault().ToShortDateString());
                }         
                // FDesc is sent with leading and trailing whitespace removed. FIDProj stays last,
                // so the id column remains at the end of the row.
                temp.Add(p.FDesc.Trim());
                temp.Add(p.FIDProj);

                

                // Row ids restart at 1 on each page rather than reflecting the record's overall
                // position.
                rows.Add(new JsonRow() { id = (i + 1).ToString(), cell = temp });
                ++i;
            }
            
            // total is the page count, e.g. 31 matches at size 10 gives 4; records carries the raw
            // match count.
            context.Response.Write(Json.Get(new
            {
                page = page,
                total = (int)Math.Ceiling((double)total / size),
                records = total,
                rows = rows,
                userdata = new { value = 100 }
            }));
           
        }

        public bool IsReusable
        {
            // Returning false tells ASP.NET not to reuse this handler instance for another
            // request.
            get
            {
                return false;
            }
        }
    }
}
