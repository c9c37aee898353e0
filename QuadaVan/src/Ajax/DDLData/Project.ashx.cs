/*
 * Serves a project autocomplete list. It sets the thread culture from the user's language, filters
 * the current account book's projects by the typed term, and writes them as JSON items ordered by
 * project number. Depending on the add parameter, one extra item is appended at the end: an
 * add-new item when add is empty, an all item when add is All, and nothing for any other value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Text;
using System.Threading;
using System.Globalization;
using Zero.WebHelper;
using System.Data.Entity.Core.Objects;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using System.Data.SqlClient;
using System.Data;
using System.Web.Services;
using Unity;
namespace QuadaVan.Ajax.DDLData
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Project : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            var commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();
            context.Response.ContentType = "text/plain";
            var add = Zero.WebHelper.RequestHelper.GetString("add", "");
            var DBContext = new Zero.DatabaseProvider.Entities();
          
            string culture = commonInformation.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            // Every project row is loaded first, so the filter below runs in memory over this
            // list.
            List<TProject> TProject = DBContext.TProject.ToList();
            //项目根据前台传值来搜索
            IEnumerable<DataJson> projects = TProject.Where(be => (be.FName.ToLower().Contains(context.Request["term"].ToString().ToLower()) || be.FNO.Contains(context.Request["term"].ToString())) && be.FIDAB.ToString() == context.Session[Zero.Core.Infrastructure.SessionName.IDAB].ToString()).OrderBy(be => be.FNO).Select(be => new DataJson { id = be.FIDProj, label = be.FNO + " " + be.FName, value = be.FNO + " " + be.FName, NO = be.FNO });
            List<DataJson> projectList = projects.ToList();
            if (add == "")
            {
                projectList.Add(new DataJson { id = 0, label = Resources.InventoryText.AddNew, value = "", tag = "0", NO = "" });
            }
            else
            {
                if (add == "All")
                {
                    // The all item uses id -1 and, unlike the add-new item, carries its display
                    // text as its value.
                    projectList.Add(new DataJson { id = -1, label = Resources.InventoryText.All, value = Resources.InventoryText.All, tag = "0", NO = "" });
                }
            }
            context.Response.Write(Zero.WebHelper.Json.Get(projectList));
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
