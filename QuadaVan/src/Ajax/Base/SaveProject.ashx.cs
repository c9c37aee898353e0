using System;
using System.Web;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Repositories;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 保存项目 (ID, NO, Name, BudgetRevenue, BudgetCost, Start, End, Desc)
    /// </summary>
    public class SaveProject : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            DateTime none = new DateTime(1900, 1, 1);
            DateTime start = RequestHelper.GetDateTime("Start", none);
            DateTime end = RequestHelper.GetDateTime("End", none);
            Helper.getContainer().Resolve<IProjectRepository>().Save(new Zero.Core.Model.Project
            {
                IDAB = c.GetSessionIDAB(),
                IDProj = RequestHelper.GetLong("ID", 0),
                NO = RequestHelper.GetString("NO", ""),
                Name = RequestHelper.GetString("Name", ""),
                BudgetRevenue = RequestHelper.GetDecimal("BudgetRevenue", 0),
                BudgetCost = RequestHelper.GetDecimal("BudgetCost", 0),
                Start = start,
                End = end,
                Desc = RequestHelper.GetString("Desc", "")
            });
            context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/ProjectEdit.aspx")));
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
