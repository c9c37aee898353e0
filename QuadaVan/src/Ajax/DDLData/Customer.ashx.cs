using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web;
using Unity;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DDLData
{
    // 客户下拉 (TBusinessEntity.FType = -1); Supplier 与 Vendor 只换类型
    public class Customer : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        protected short type = -1;

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            Entities x = new Entities();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            string lang = commonInformation.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
            long IDAB = commonInformation.GetSessionIDAB();
            string term = RequestHelper.GetString("term", "");
            string _add = RequestHelper.GetString("add", "");
            List<DataJson> Alla = x.TBusinessEntity.Where(be => be.FIDAB == IDAB && be.FType == type).ToList()
                .Where(be => be.FName.ToLower().Contains(term.ToLower()) || be.FNO.Contains(term)).OrderBy(be => be.FNO)
                .Select(be => new DataJson { id = be.FIDBE, label = be.FNO + " " + be.FName, value = be.FNO + " " + be.FName, tag = be.FIDBE.ToString(), NO = be.FNO })
                .ToList();
            if (_add == "")
            {
                Alla.Add(new DataJson { id = 0, label = Resources.InventoryText.AddNew, value = "", tag = "0", NO = "" });
            }
            else if (_add == "All")
            {
                Alla.Add(new DataJson { id = -1, label = Resources.InventoryText.All, value = Resources.InventoryText.All, tag = "0", NO = "" });
            }
            context.Response.Write(Json.Get(Alla));
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }

    public class Supplier : Customer
    {
        public Supplier()
        {
            type = 1;
        }
    }

    public class Vendor : Customer
    {
        public Vendor()
        {
            type = 2;
        }
    }
}
