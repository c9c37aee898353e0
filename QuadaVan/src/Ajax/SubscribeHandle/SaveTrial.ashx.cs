/*
 * Grants the session's account a free trial subscription over AJAX and replies with plain-text
 * JSON. ProcessRequest resolves the common-information and subscribe services from the Unity
 * container into fields. SetTrial then saves one zero-amount ReportAll subscription and returns
 * either a redirect to Main/Index.aspx or an error JSON.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;
using Unity;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Infrastructure;

namespace QuadaVan.Ajax.SubscribeHandle
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]

    public class SaveTrial : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Filled by ProcessRequest; calling SetTrial before that leaves both null.
        /// </summary>
        ICommonInformation commonInformation;
        ISubscribeService subscribeService;

        public void ProcessRequest(HttpContext context)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            subscribeService = Helper.getContainer().Resolve<ISubscribeService>();
            context.Response.ContentType = "text/plain";
            context.Response.Write(SetTrial());
        }

        public string SetTrial()
        {
            try
            {
                var IDAB = commonInformation.GetSessionIDAB();
                // A missing or non-positive account id gets the not-allowed message, and nothing
                // is saved.
                if (IDAB <= 0)
                {
                    return Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.NotAllowtoTry, ""));
                }
                var list = new List<Subscribe>();
                Subscribe trial = null;
                var today = DateTime.Now.Date;
                // Adding 90 days and then stepping back three calendar months puts PayDate within
                // a few days of today, offset by how far 90 days differs from the three months
                // crossed.
                var endDate = today.AddDays(90).AddMonths(-3);

                trial = new Subscribe();
                trial.IDAB = IDAB;
                trial.IsPaid = 1;
                trial.Type = SubscribeType.ReportAll;
                trial.SubscribeDate = today;
                trial.UserAccount = 0;
                trial.RefNO = 0;
                trial.Period = 3;
                trial.PayDate = endDate;
                trial.Cur = "USD";
                trial.Amount = 0;
                list.Add(trial);

                if (list.Count > 0)
                {
                    var n = subscribeService.Save(IDAB, list);
                }
                return Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Main/Index.aspx"));
            }
            catch (Exception ex)
            {
                // Any failure, including one inside Save, returns the exception message under the
                // ErrorUnknow code.
                return Json.Get(new { info = JsonCallBackType.ErrorUnknow, msg = ex.Message });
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
