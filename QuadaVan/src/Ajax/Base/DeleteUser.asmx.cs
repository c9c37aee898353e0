/*
 * Deletes a user by the idUser request value and reports the outcome as JSON. The reply has a
 * Success key when no exception occurs and an Error key carrying the exception message otherwise.
 */
using System;
using System.Web;
using System.Web.Services;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Zero.WebHelper;
using Zero.Core.Services;
using Unity;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// DeleteUser 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteUser : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            ICommonInformation ci = Helper.getContainer().Resolve<CommonInformation>();
            IUserService os = Helper.getContainer().Resolve<UserService>();

            context.Response.ContentType = "text/plain";

            try
            {
                MessageJson message = new MessageJson { Value = "", ControlName = "", Key = "Success" };

                long idUser = RequestHelper.GetLong("idUser", 0);
                // Only positive ids are deleted; a missing or zero idUser still falls through to
                // the Success reply.
                if (idUser > 0)
                {
                    os.DeleteUser(idUser);
                }

                // The message is rewritten to key url with an empty value before sending,
                // replacing its initial Success key.
                message.Key = "url";
                message.Value = "";
                message.ControlName = "";

                context.Response.Write(Json.Get(new { key = JsonCallBackType.Success, message = message }));

            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try, including one from DeleteUser, is returned
                // as an Error reply rather than propagating.
                context.Response.Write(Json.Get(new { key = JsonCallBackType.Error, message = new MessageJson { Value = ex.Message, ControlName = "", Key = "" } }));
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
