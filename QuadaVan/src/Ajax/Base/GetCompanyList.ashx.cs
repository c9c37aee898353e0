/*
 * Returns one page of all companies (account books) as JSON grid rows, sorted by name. Page number
 * and page size come from the "page" and "rows" query values, which default to 1 and 10. The total
 * count comes from a separate query so the pager knows how many pages exist. Each row holds an
 * empty first cell, then contact details, the country name looked up through the common
 * information service, and the account book ID last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zero.Core;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using System.Globalization;
using System.Threading;
using Unity;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// GetCompanyList 的摘要说明
    /// </summary>
    [System.Web.Services.WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    public class GetCompanyList : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            IAccountBookService accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            context.Response.ContentType = "text/plain";
            string LanguageID = commonInformation.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(LanguageID);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(LanguageID);
            List<JsonRow> jsonRows = new List<JsonRow>();
            int page = RequestHelper.GetInt("page", 1);
            int rows = RequestHelper.GetInt("rows", 10);

            int records = accountBookService.GetCompanies().Count();
            // Skip uses (page - 1) * rows, so page 3 with 10 rows starts at the 21st company by
            // name.
            IEnumerable<AccountBook> companies = accountBookService.GetCompanies().OrderBy(a => a.Name).Skip((page - 1) * rows).Take(rows);

            ArrayList arrayList = new ArrayList();

            int i = 0;
            foreach (AccountBook com in companies)
            {
                arrayList = new ArrayList();

                arrayList.Add("");
                arrayList.Add(com.Name);
                arrayList.Add(com.Email);
                arrayList.Add(com.ContactNO);
                arrayList.Add(com.Contact);
                arrayList.Add(commonInformation.GetCountryName(com.Country));
                arrayList.Add(com.IDAB);
                // Row ids restart at 1 on every page, so they number rows within the page rather
                // than identify companies.
                jsonRows.Add(new JsonRow { id = (i + 1).ToString(), cell = arrayList });
                i++;
            }
            // The total rounds up: 25 records at 10 rows gives ceil(2.5) = 3 pages.
            context.Response.Write(Json.Get(new { page = page, records = records, total = (int)Math.Ceiling((double)records / rows), rows = jsonRows, userdata = new { CompanyName = 100 } }));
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
