using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure;

using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Soft
{
    public partial class Regist : System.Web.UI.Page
    {
        protected string password = "";
        protected string Country = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            password = RequestHelper.GetString("pwd", "");

            Entities db = new Entities();

            var c = db.TInfor.Where(t => t.FKey == "Password").AsEnumerable().FirstOrDefault(t => SystemInforHelper.IsPassword(t.FValue, password));

            if (c == null)
            {
                Response.Redirect("list.aspx");
            }


            var d = db.TInfor.FirstOrDefault(t => t.FKey == "Country");

            if (d != null)
            {
                Country = d.FValue;
            }

        }
    }
}
