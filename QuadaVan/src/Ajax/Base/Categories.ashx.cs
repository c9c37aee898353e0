/*
 * Returns one page of the categories whose FIDAB matches the session's IDAB value, as JSON for a
 * grid. It filters and counts the matching categories, sorts them by name and takes one page. Each
 * category becomes a row of cells, and the rows are wrapped with the page number, page count and
 * record count.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Collections; 
using System.Data;
using System.Data.Entity;
using System.Transactions;
using System.Web.Services;
using System.Collections.Generic;
using Zero.WebHelper;
using Zero.DatabaseProvider; 
using Unity;
namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// Categories 的摘要描述
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Categories : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            Entities db = new Entities();
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            context.Response.ContentType = "text/plain";
            var Datas = new List<JsonRow>();
            long idab = c.GetSessionIDAB();
            int currentPage = RequestHelper.GetInt("page", 1); // Current Page #, will be 1 on first READ 目錄頁數
            int pageSize = RequestHelper.GetInt("rows", 10);  // Size of Grid Page
            var data_o_TBaseDravinexAl = from data in db.TCategory
            where data.FIDAB == idab
            select data;

            // The count is taken before paging so records and total cover every matching category,
            // not just this page.
            int totalRecords = data_o_TBaseDravinexAl.Count();

            // Sorting by FName keeps paging stable; for example page 3 with 10 rows skips 20 and
            // takes 10.
            var data_o_TBaseDravinexAl1 = data_o_TBaseDravinexAl.OrderBy(c1 => c1.FName).Skip((currentPage - 1) * pageSize).Take(pageSize); // 用於讀取頁面每筆陣列數值
            var unitData = new ArrayList();

            int i = 0;
            foreach (var row in data_o_TBaseDravinexAl1)
            {
                unitData = new ArrayList();
                // The first cell is always an empty string, so name and FIDCategory sit in the
                // second and third cells.
                unitData.Add("");
                unitData.Add(row.FName);
                unitData.Add(row.FIDCategory);

                // Row ids restart at 1 on every page; they give the position within the page, not
                // the category id.
                Datas.Add(new JsonRow { id = (i + 1).ToString(), cell = unitData });
                i++;
            }

            // For example, 25 records at 10 per page give Math.Ceiling(2.5) = 3 pages.
            var jsonData = new
            {
                page = currentPage,
                total = (int)Math.Ceiling(totalRecords / (double)pageSize),
                records = totalRecords,
                rows = Datas, 
                userdata = new { Amount = 100 }
            };

            context.Response.Write(Json.Get(jsonData));

        }
        public bool IsReusable
        { 
            get
            {
                // Returning false means each request gets its own handler instance.
                return false;
            }
        }
    }
}
