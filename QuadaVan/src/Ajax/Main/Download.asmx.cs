/*
 * Sets the current session's account book to type 1 and answers with a JSON URL for the
 * registration page, or with a not-exist error. The book id from the request must be positive and
 * equal the one held in the session. A mismatch and a missing book both produce the same error
 * message.
 */
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Ajax.Main
{
    /// <summary>
    /// Summary description for Download
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Download : IHttpHandler, IRequiresSessionState
    {
        #region IHttpHandler 成员

        /// <summary>
        /// 请求处理
        /// </summary>
        /// <param name="context">HttpContext对象</param>
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            long IDAB = RequestHelper.GetLong("IDAB", 0);

            // Comparing with the session value means a request can only change the account book
            // the session is already working in; an absent id defaults to 0 and fails the first
            // test.
            if (IDAB > 0 && IDAB == Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB())
            {

                Entities context2 = new Entities();
                TAccountBook book = context2.TAccountBook.FirstOrDefault(c => c.FIDAB == IDAB);
                if (book != null)
                {
                    // The type is set on the tracked entity and persisted by SaveChanges before
                    // the URL is written.
                    book.FType = (short)1;
                    context2.SaveChanges();
                    // The URL appends Main/Register.aspx?o=d to the application path, so a path of
                    // /app/ would give /app/Main/Register.aspx?o=d.
                    context.Response.Write(
                            Json.Get(
                                JsonHelper.GetUrlJson(string.Format("{0}Main/Register.aspx?o=d", RequestHelper.GetPath())))
                        );
                }
                else
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.Messages.CoNotExist, "")));
                }
            }
            else
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.Messages.CoNotExist, "")));
            }

        }

        /// <summary>
        /// 是否可复用
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        #endregion

    }
}
