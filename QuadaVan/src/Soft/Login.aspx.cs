/*
 * On each page load, resolves the account book service from the container and reads IDAB from the
 * request with a default of 0. It then exposes the matching account book's name to the page
 * markup, or an empty string when no book matches.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Unity;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.WebHelper;

namespace QuadaVan.Soft
{
    public partial class Login : System.Web.UI.Page
    {
        protected string companyName = "";
        protected long IDAB = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            var accountBookService = Zero.WebHelper.Helper.getContainer().Resolve<AccountBookService>();
            IDAB = RequestHelper.GetLong("IDAB", 0);
            AccountBook account = accountBookService.GetAccountBookByIDAB(IDAB);

            if (account != null)
            {
                companyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
            }
            else
            {
                // Cleared so the markup shows no company name when IDAB matches no account book.
                companyName = "";
            }
        }
    }
}
