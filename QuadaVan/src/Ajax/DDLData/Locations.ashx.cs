/*
 * Answers an autocomplete request with a JSON list of locations whose name contains the "term"
 * query value, ignoring case, and whose FIDAB matches the session's IDAB value. Query flags narrow
 * the list to consignment or non-consignment locations, and "add=All" appends a catch-all entry.
 * The thread culture is set first so that entry's resource text matches the user's language.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Unity;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using System.Linq;
using Zero.Core.Infrastructure;
using System.Data.Entity.Core.Objects;

namespace QuadaVan.Ajax.DDLData
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Locations : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            var entity = new Entities();
        
            var cmn = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();

            var lang = cmn.GetLanguage();

            // Both cultures are set before Resources.InventoryText.All is read below, so the "All"
            // label is localized.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lang);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);
  
            var isConsign = RequestHelper.GetInt("isconsign", 0);
            var noconsignout = RequestHelper.GetInt("noconsignout", 0);
            context.Response.ContentType = "text/plain";
            // Every TLocation row is loaded into memory, so the filters below run as LINQ to
            // Objects in .NET rather than in the database.
            var list = entity.TLocation.ToList();
           
            var result = from be in
                   list.Where(be =>
                          be.FName.ToLower().Contains(context.Request["term"].ToString().ToLower())
                          && be.FIDAB.ToString() == context.Session[SessionName.IDAB].ToString())
                        select new Zero.Core.Infrastructure.DataJson() { id = be.FIDLocation, label = be.FName, value = be.FName, tag = be.FName.ToString() };
            // isconsign is checked first: with both flags set to 1, only rows with FIsConsignment
            // == 1 are kept and noconsignout is ignored.
            if (isConsign == 1)
            {
               result = from be in
                        list.Where(be =>
                               be.FName.ToLower().Contains(context.Request["term"].ToString().ToLower())
                               && be.FIDAB.ToString() == context.Session[SessionName.IDAB].ToString()
                               &&be.FIsConsignment==1)
                        select new Zero.Core.Infrastructure.DataJson() { id = be.FIDLocation, label = be.FName, value = be.FName, tag = be.FName.ToString() };
            }
            else if(noconsignout==1)
            {
                result = from be in
                        list.Where(be =>
                               be.FName.ToLower().Contains(context.Request["term"].ToString().ToLower())
                               && be.FIDAB.ToString() == context.Session[SessionName.IDAB].ToString()
                               && be.FIsConsignment == 0)
                         select new Zero.Core.Infrastructure.DataJson() { id = be.FIDLocation, label = be.FName, value = be.FName, tag = be.FName.ToString() };

            }
            // The query is deferred until here, so all filtering and projection happen at this
            // point.
            var json = result.ToList();


            var add = RequestHelper.GetString("add","");
            if (add=="All")
            {
                // The extra entry uses id -1 and tag "0" so it cannot be confused with a stored
                // location id.
                json.Add(new Zero.Core.Infrastructure.DataJson() 
                {
                    id=-1,
                    label = Resources.InventoryText.All,
                    value = Resources.InventoryText.All,
                    tag = "0",
                    NO = ""
                });
            }
            context.Response.Write(Json.Get(json));
        }

        public bool IsReusable
        {
            get
            {
                // False, so ASP.NET does not reuse this handler instance for another request.
                return false;
            }
        }
    }
}
