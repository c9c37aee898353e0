/*
 * Stores the inventory page's current filter choices, read from form fields, in session state and
 * replies with success JSON.
 */
using Zero.DatabaseProvider;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Entity.Core.Objects.DataClasses;
using Newtonsoft.Json;
using Zero.WebHelper;
using Zero.Core.Infrastructure;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SetInventorySession : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            // The inventory ID, category and location are kept as strings, empty when absent. The
            // two default selections are stored as longs, zero when absent, so code reading these
            // session keys must cast to the matching type.
            context.Session["invID"] = RequestFormHelper.GetString("invID", "");
            context.Session["Category"] = RequestFormHelper.GetString("cate", "");
            context.Session["Location"] = RequestFormHelper.GetString("loca", "");
            context.Session["CategoryDefault"] = RequestFormHelper.GetLong("cateD", 0);
            context.Session["LocationDefault"] = RequestFormHelper.GetLong("locaD", 0);
            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson("")));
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
