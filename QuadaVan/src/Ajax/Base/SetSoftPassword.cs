/*
 * Sets or replaces a single stored password for the application. It reads the record under
 * SystemInforHelper.PasswoarKey and, if one exists, verifies the "pwd" request value against it
 * before continuing. It then stores the hashed "password" value by inserting or updating that
 * record, and writes a JSON success or error message.
 */
using Zero.DatabaseProvider;
using System.Web;
using System.Web.Services;
using System.Linq;
using System.Web.Script.Serialization;
using Zero.Core.Infrastructure;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SetSoftPassword : IHttpHandler
    {
       
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            string inputPassword = RequestHelper.GetString("password", "");

            var entity = new Entities();
            var infor = entity.TInfor.FirstOrDefault(c => c.FKey ==SystemInforHelper.PasswoarKey);
            // When a record exists, the caller must prove the current password through IsPassword;
            // when none exists, the first password is stored with no check.
            if (infor != null && !SystemInforHelper.IsPassword(infor.FValue, RequestHelper.GetString("pwd", "")))
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgInvalidPassword, "")));
                return;
            }
            if (infor == null)
            {
                entity.AddToTInfor(new TInfor() { FKey = SystemInforHelper.PasswoarKey, FValue = SystemInforHelper.HashPassword(inputPassword) });
                entity.SaveChanges();
            }
            else
            {
                infor.FValue = SystemInforHelper.HashPassword(inputPassword);
                entity.SaveChanges();
            }

            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson()));
           
        }

        /// <summary>
        /// Returning false makes ASP.NET use a new handler instance for each request instead of
        /// pooling one.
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
