/*
 * Returns one page of the session's locations as JSON. The page and rows values come from the
 * request, defaulting to 1 and 10. Locations are filtered to the session's IDAB value, sorted by
 * name and turned into rows of cells, with the page, total page count and record count written
 * alongside.
 */
using Zero.WebHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using System.Data;
using System.Collections;
using Zero.Core.Model;
using Zero.DatabaseProvider;
using System.Data.SqlClient;
using System.Data.OleDb;
using Unity;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Locations : IHttpHandler, IRequiresSessionState
    {
        #region IHttpHandler成员

        public void ProcessRequest(HttpContext context)
        {
            var db = new Entities();
            var commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            context.Response.ContentType = "text/plain";

            //设定前台所需vaule

            var orders = new List<JsonRow>();

            var IDAB = commonInformation.GetSessionIDAB();

            int page = RequestHelper.GetInt("page", 1);
            int rows = RequestHelper.GetInt("rows", 10);

            var query = from c in db.TLocation
                        where c.FIDAB == IDAB
                        select c;

            // The count is taken before paging so that records and total pages cover all matching
            // locations; 23 matches with 10 rows gives a total of 3.
            var pageTotal = query.Count();

            // Sorting by name keeps Skip and Take giving stable pages; page 2 with 10 rows skips
            // 10 and takes the next 10.
            var newQuery = query
                .OrderBy(c => c.FName)
                .Skip((page - 1) * rows)
                .Take(rows);
                


            var ar = new ArrayList();

            var n = 0;
            foreach (var o in newQuery)
            {
                ar = new ArrayList();
                ar.Add("");
                ar.Add(o.FName);

                if (o.FIsConsignment == 1)
                {
                    ar.Add("Yes");
                }
                else
                {
                    ar.Add("No");
                }

                

                ar.Add(o.FIDLocation);

                // Row ids restart at 1 on each page rather than running across pages; the
                // location's own ID travels in the last cell.
                orders.Add(new JsonRow { id = (n + 1).ToString(), cell = ar });
                n++;
            }
            context.Response.Write(Json.Get(new
            {
                page = page,
                total = (int)Math.Ceiling((double)pageTotal / rows),
                records = pageTotal,
                rows = orders,
                costtime = 100
            }));
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
