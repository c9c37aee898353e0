/*
 * Answers an autocomplete-style request with a JSON list of categories whose name contains the
 * "term" request value and whose FIDAB equals the session's IDAB value, optionally followed by an
 * "All" entry when the "add" value is "All".
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using System.Threading;
using System.Collections.Generic;
using System.Resources;
using System.Linq.Expressions;
using System.Text;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using QuadaVan;
using Unity;

namespace QuadaVan.Ajax.DDLData
{
    [WebService(Namespace="http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Categories : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            Entities te = new Entities();

            CommonInformation cm = Helper.getContainer().Resolve<CommonInformation>();

            context.Response.ContentType = "text/plain";

            var cmRea = cm.GetLanguage();
            // The thread culture is set from the stored language before the resource text below is
            // read, so the "All" label comes out in that language.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cmRea);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cmRea);

            // Every category row is loaded, and the filtering below runs in memory.
            List<TCategory> tcategories = te.TCategory.ToList(); 
            // Both sides are lowercased, so term "pa" matches "Spare Parts"; FIDAB is compared as
            // a string.
            IEnumerable<DataJson> lj = tcategories.Where(be => be.FName.ToLower().Contains(context.Request["term"].ToString().ToLower()) && be.FIDAB.ToString() == context.Session[SessionName.IDAB].ToString()).Select(be => new DataJson { id = be.FIDCategory, label = be.FName, value = be.FName, tag = be.FName.ToString() });
            List<DataJson> dt = lj.ToList();
            var management = RequestHelper.GetString("add", "");
            // The comparison is exact and case-sensitive.
            if (management == "All")
            { 
            // Added after the matches, so this id -1 entry is always last.
            dt.Add(new DataJson { id = -1, label = Resources.InventoryText.All, value = Resources.InventoryText.All, tag = "0", NO = "" }); 
            }
            context.Response.Write(Json.Get(dt));
            
        } 
        public bool IsReusable
        {
            get {
                // Returning false keeps ASP.NET from reusing this instance across requests.
                return false;
            }
        }
    }

}
