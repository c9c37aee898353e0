/*
 * Creates or updates a storage location for the session's account from posted form fields, then
 * returns JSON that points to the inventory edit page. An existing row is updated only when the ID
 * is positive and a row with that ID belongs to the same account. In every other case a new
 * location is inserted.
 */
using Zero.DatabaseProvider;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Linq;
using System.Data.Entity.Core.Objects.DataClasses;
using Unity;
using Newtonsoft.Json;
using Zero.WebHelper;
using Zero.Core.Infrastructure;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SaveLocation : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            try
            {
                Entities db = new Entities();
                ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
                long idAB = c.GetSessionIDAB();
                long id = RequestHelper.GetLong("txtID", 0);
                string name = RequestHelper.GetString("txtName", "");
                short isCon = RequestHelper.GetShort("cbxIsCon", 0);

                //如果是寄售仓，则仓库后面必须带-ConsignOut
                if (isCon == 1)
                {
                    // The suffix is 11 characters long, so "Main" becomes "Main-ConsignOut" and
                    // "Main-ConsignOut" stays as it is. The length test keeps Substring from
                    // failing on short names.
                    if (name.Length < 11 || (name.Length >= 11 && name.Substring(name.Length - 11) != "-ConsignOut"))
                    {
                        name += "-ConsignOut";
                    }
                }

                TLocation h = null;

                // An unknown ID, or an ID that belongs to another account, leaves h null, so the
                // code inserts a new row rather than failing.
                if (id > 0)
                {
                    h = db.TLocation.Where(c1 => c1.FIDAB == idAB && c1.FIDLocation == id).FirstOrDefault();
                }

                if (h != null)
                {
                    h.FName = name;
                    h.FIsConsignment = isCon;
                    db.SaveChanges();
                }
                else
                {
                    h = new TLocation();
                    h.FIDAB = idAB;
                    h.FName = name;
                    // isCon is stored as posted. Only the value 1 triggers the suffix rule above,
                    // and saving with any other value leaves an existing suffix in the name.
                    h.FIsConsignment = isCon;
                    db.AddToTLocation(h);
                    db.SaveChanges();
                }

                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/InvEdit.aspx")));
            }
            catch (Exception ex)
            {
                // Failures come back as an unknown-error action that carries the exception
                // message.
                context.Response.Write(Json.Get(new { Action = JsonCallBackType.ErrorUnknow, Value = ex.Message }));
            }
           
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
