/*
 * Returns, as JSON, the number of user accounts that a subscribe service reports for the session's
 * account book on a given day. The day comes from the "day" request value, or the current time if
 * none is given. IRequiresSessionState gives the handler read-write session state. Any exception
 * inside the try is turned into an error JSON carrying the exception message.
 */
using System;
using System.Web;
using System.Web.Services;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using System.Data;
using System.Web.UI.WebControls;
using Zero.WebHelper;

namespace QuadaVan.Ajax.SubscribeHandle
{
    using Zero.Core.Services;
    using Unity;

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetUserAccount : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        /// <summary>
        /// 处理一般HTTP请求的复杂回调
        /// </summary>
        /// <param name="context">获得Response和Request以及Session等等的属性集合</param>
        public void ProcessRequest(HttpContext context)
        {
            // Both resolutions happen before the try, so a container failure here is not written
            // out as error JSON.
            ICommonInformation commonParams = Helper.getContainer().Resolve<CommonInformation>();
            ISubscribeService serv = Helper.getContainer().Resolve<ISubscribeService>();
            context.Response.ContentType = "text/plain";
            try
            {
                // 获取请求的日期，默认为当前时间
                DateTime day = RequestHelper.GetDateTime("day",DateTime.Now);
                
                // 获取AB的对应关系
                long iAB = commonParams.GetSessionIDAB();

                // 获取用户账户数量
                int count = serv.GetUserAccount(iAB,day);

                // The count is sent as a string. For example, 3 becomes "3" inside the success
                // JSON.
                context.Response.Write(Json.Get(JsonHelper.GetSuccessJson(count.ToString())));
            }
            catch(Exception ex)
            {
                // Failures from reading the day, the session value or the service call all end
                // here as ErrorUnknow.
                context.Response.Write(Json.Get(new { result = JsonCallBackType.ErrorUnknow, message = ex.Message }));
            }
        }


        /// <summary>
        /// 处理程序是否可重用
        /// </summary>
        public bool IsReusable
        {
            // Returning false gives each request its own handler instance.
            get
            {
                return false;
            }
        }
    }
}
