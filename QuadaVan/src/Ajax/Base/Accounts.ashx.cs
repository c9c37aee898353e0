/*
 * Answers a paged grid request with the accounts of the current session's IDAB, as JSON. The
 * request sets the culture and the filters: either an FNO range or one text matched against FNO or
 * FName. The handler counts the filtered accounts and then fetches one page ordered by FNO. Each
 * row is flattened into eight cells, with the account level and a localized nature label looked up
 * per row. The page, the page count and the total record count are written with the rows.
 */
using System;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Globalization;
using Unity;
using Zero.Core;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using System.Linq.Expressions;
using System.Data.Entity.Core.Objects;
using System.Transactions;

namespace QuadaVan.Ajax.Base {
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Accounts : IHttpHandler, IRequiresSessionState {

        /// <summary>
        /// The whole response is built here: culture, filter, count, page fetch, row shaping, then
        /// one JSON write.
        /// </summary>
        public void ProcessRequest(HttpContext context) {
            var entities = new Entities();
            var commonInformation = Helper.getContainer()
                                          .Resolve<CommonInformation>();

            context.Response.ContentType = "text/plain";
            var language = commonInformation.GetLanguage();
            // Both cultures are set before any row is built, because the Resources strings read in
            // GetNatureName follow the thread's UI culture.
            Thread.CurrentThread.CurrentCulture   = new CultureInfo(language);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);

            var rows = new List<JsonRow>();
            // Every query below is limited to this IDAB, including the account level lookup.
            var IDAB = commonInformation.GetSessionIDAB();
         
            // A missing page defaults to 1 and a missing rows value defaults to 10.
            int page = RequestHelper.GetInt("page", 1);
            int rows_per_page = RequestHelper.GetInt("rows", 10);
            Expression<Func<TAccount, bool>> predicate = c => c.FIDAB == IDAB;

            var data = entities.TAccount.Where(predicate);
            // Only the value "rangeNo" selects the range search; any other value, or none, falls
            // back to the text search.
            if (RequestHelper.GetString("searchType", "") == "rangeNo") {
                var from = RequestHelper.GetString("NoFrom", "");
                if (from != "") {
                    // Each bound is inclusive and is applied only when it is not empty, so giving
                    // only NoFrom leaves the range open upward.
                    data = data.Where(c => c.FNO.CompareTo(from) >= 0);
                }
                var to = RequestHelper.GetString("NoTo", "");
                if (to != "") {
                    data = data.Where(c => c.FNO.CompareTo(to) <= 0);
                }
            }
            else {
                var no = RequestHelper.GetString("no", "");
                if (no != "") {
                    // The same text is matched as a substring of either FNO or FName.
                    data = data.Where(c => c.FNO.Contains(no) || c.FName.Contains(no));
                }
            }
            // The count is taken from the filtered query before paging, so records and the page
            // count cover every match.
            var total = data.Count();
            // LINQ to Entities needs an ordering before Skip. For example, page 3 with 10 rows
            // skips 20 accounts and takes the next 10.
            var results = data.OrderBy(c => c.FNO)
                              .Skip((page - 1) * rows_per_page)
                              .Take(rows_per_page);
            var columns = new ArrayList();
            int index = 0;
            // The page query runs here, and each entry then sends its own level query.
            foreach (var entry in results) {
                columns = new ArrayList();
                // The cells are a blank, FNO, FName, level, nature label, FIDAcct, a blank and
                // FIsDefault, in the column order the grid receives.
                columns.Add("");
                columns.Add(entry.FNO);
                columns.Add(entry.FName);
                // A level of zero or less, or a level with no match for this IDAB, leaves the
                // level cell empty.
                if (entry.FIDAccountLevel > 0) {
                    var account = entities.TAccountLevel
                                                    .Where(c => c.FIDAB          == IDAB 
                                                             && c.FIDAccountLevel == entry.FIDAccountLevel)
                                                    .FirstOrDefault();
                    if (account != null) {
                        columns.Add(account.FNO + " " + account.FName);
                    }
                    else {
                        columns.Add("");
                    }
                }
                else {
                    columns.Add("");
                }
                columns.Add(GetNatureName(entry.FNONature));
                columns.Add(entry.FIDAcct);
                columns.Add("");
                columns.Add(entry.FIsDefault);
                // The row id is the position within this page, counted from 1, not the account's
                // key.
                rows.Add(new JsonRow { id = (index + 1).ToString(), cell = columns });
                index++;            
            }
            // total holds the number of pages, rounded up: 25 records at 10 rows give 3.
            context.Response.Write(
                Json.Get(
                    new {
                        page = page,
                        total = (int)Math.Ceiling((double)total / (double)rows_per_page),
                        records = total,
                        rows = rows,
                        userdata = new { amount = 100 }
                    }

                )
            );
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler for each request.
        /// </summary>
        public bool IsReusable {
            get {
                return false;
            }
        }

        /// <summary>
        /// Maps a stored nature code to its label, which comes from the culture-dependent Resources
        /// wherever a resource is used. A value that matches none of the branches gives an empty
        /// string.
        /// </summary>
        private string GetNatureName(string nature) {
            string strName = "";
            if (nature == "Inventory")
                strName = Resources.ControlText.NatureI;
            else if (nature == "AccountsReceivable")
                strName = Resources.ControlText.NatureAR;
            else if (nature == "ProvisionForBadDebt")
                strName = "Provision for Bad Debt";
            else if (nature == "CurrentAssets")
                strName = Resources.ControlText.NatuerCA;
            else if (nature == "FixedAssets")
                strName = Resources.ControlText.NatuerFA;
            else if (nature == "AccumulatedDepreciation")
                strName = Resources.ControlText.NatuerAD;
            else if (nature == "NonCurrentAssets")
                strName = Resources.ControlText.NatureNCA;
            else if (nature == "AccountsPayable")
                strName = Resources.ControlText.NatureAP;
            else if (nature == "AccruedExpenses")
                strName = Resources.ControlText.NatureAE;
            else if (nature == "CurrentLiabilities")
                strName = Resources.ControlText.NatureCL;
            else if (nature == "NonCurrentLiabilities")
                strName = Resources.ControlText.NatureNCL;
            else if (nature == "Equity")
                strName = Resources.ControlText.NatureEquity;
            else if (nature == "RetainedEarnings")
                strName = Resources.ControlText.NatureRE;
            else if (nature == "Revenue")
                strName = Resources.ControlText.NatureR;
            else if (nature == "OtherIncome")
                strName = Resources.ControlText.NatureOI;
            else if (nature == "SalesReturn")
                strName = Resources.ControlText.NatureSR;
            else if (nature == "COGS")
                strName = Resources.ControlText.NatureCOGS;
            else if (nature == "PurchasesReturn")
                strName = Resources.ControlText.NaturePR;
            else if (nature == "Expenses")
                strName = Resources.ControlText.NatureE;
            else if (nature == "OtherExpenses")
                strName = Resources.ControlText.NatureOE;
            else if (nature == "TaxPayable")
                strName = Resources.ControlText.NatureTP;
            else if (nature == "TaxReceivable")
                strName = Resources.ControlText.NatureTR;
            else if (nature == AccountNature.Cash)
                strName = Resources.ControlText.NatureCash;
            else if (nature == AccountNature.Bank)
                strName = Resources.ControlText.NatureBank;

            return strName;
        }

    }
}
