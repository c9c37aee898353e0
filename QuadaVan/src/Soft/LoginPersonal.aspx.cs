/*
 * Finds the first account book whose FCpafirm is "p" and keeps its FIDAB in IDAB for the page.
 * With no such book IDAB stays 0, and companyName keeps its empty default either way.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zero.DatabaseProvider;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.WebHelper;

namespace QuadaVan.Soft
{
    public partial class LoginPersonal : System.Web.UI.Page
    {
        protected string companyName = "";
        protected long IDAB = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            Entities db = new Entities();
            TAccountBook ab = db.TAccountBook.FirstOrDefault(c => c.FCpafirm == "p");
            if (ab != null)
            {
                IDAB = ab.FIDAB;
            }
        }
    }
}
