/*
 * Handles a request to delete a company's data once the caller proves they know a stored system
 * password. The "pwd" query value is tested against every stored password record. If one matches
 * and the posted IDAB is positive, the DB operation service resolved from the container deletes
 * that company, and a success JSON is written. A wrong password writes an error JSON.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using System.Linq;
using Unity;

namespace QuadaVan.Ajax.Soft
{
    /// <summary>
    /// DeleteCompany 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteCompany : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            String password = RequestHelper.GetString("pwd");

            Entities db = new Entities();
             // AsEnumerable moves the work into memory, so IsPassword runs on each fetched
             // "Password" row and the first match is kept.
             TInfor b = db.TInfor.Where(c => c.FKey == "Password").AsEnumerable().FirstOrDefault(c => SystemInforHelper.IsPassword(c.FValue, password));
            if (b != null)
            {
                var IDAB = RequestFormHelper.GetLong("IDAB", 0);
                // If the password matches but IDAB is missing or not positive, nothing is deleted
                // and nothing is written to the response.
                if (IDAB > 0)
                {
                    // The concrete DBOperateService is resolved and used through its interface.
                    IDBOperateService iserv = Helper.getContainer().Resolve<DBOperateService>();
                    iserv.DeleteCompany(IDAB);
                    context.Response.Write(Json.Get( JsonHelper.GetSuccessJson("")));
                }
            }
            else
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgInvalidPassword, "")));
            }
        }


        /// <summary>
        /// Returning false makes ASP.NET use a fresh handler instance for each request.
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
