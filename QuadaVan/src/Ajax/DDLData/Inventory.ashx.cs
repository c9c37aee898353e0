/*
 * Serves an autocomplete list of inventory items as JSON. It loads every TInventory row and keeps
 * those whose name or number contains the "term" request value and whose FIDAB equals the
 * session's IDAB. Matches are sorted by number and mapped to DataJson entries, then one extra
 * entry may be appended depending on the "add" parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using Unity;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using System.Globalization;
using System.Threading;

namespace QuadaVan.Ajax.DDLData
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Inventory : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            Entities x = new Entities();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            string lang = commonInformation.GetLanguage();
            // The culture is set before the Resources lookups below, so the AddNew and All labels
            // come out in the user's language.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
            // The whole table is loaded and all filtering runs in memory.
            List<TInventory> tc = x.TInventory.ToList();
            string _add = RequestHelper.GetString("add", "");
            // The name match ignores case but the number match does not: for term "Ab", a name
            // "CABLE" matches, while a number "AB01" does not. The session IDAB is compared to
            // FIDAB as strings.
            var cs = tc.Where(be  => (be.FName.ToLower().Contains(context.Request["term"].ToString().ToLower()) || be.FNO.Contains(context.Request["term"].ToString())) && be.FIDAB.ToString() == context.Session[SessionName.IDAB].ToString()).OrderBy(be => be.FNO).Select(be => new DataJson()
            {
                id = be.FIDInv,
                label = be.FNO + " " + be.FName,
                value = be.FNO + " " + be.FName,
                tag = be.FIDInv.ToString(),
                NO = be.FNO
            }
            );


            List<DataJson> Alla = cs.ToList();
            // When "add" is missing or empty, an AddNew entry with id 0 is added; "All" adds an
            // entry with id -1; any other value adds nothing.
            if (_add == "")
            {
                // The extra entry is added after the sorted matches, so it always comes last.
                Alla.Add(new DataJson()
                {
                    id = 0,
                    label = Resources.InventoryText.AddNew,
                    value = "",
                    tag = "0",
                    NO = ""
                });
            }
            else if (_add == "All")
            {
                Alla.Add(new DataJson()
                {
                    id = -1,
                    label = Resources.InventoryText.All,
                    value = Resources.InventoryText.All,
                    tag = "0",
                    NO = ""
                });
            }

            context.Response.Write(Json.Get(Alla));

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
