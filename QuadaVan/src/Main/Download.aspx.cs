/*
 * Resolves the common-information and account-book services from the container on each load, then
 * reads the website flag and the session IDAB and loads that account book. A Cpafirm of p sets
 * IsPersonal and s sets IsStandard. A missing book or any other value leaves both false for the
 * page markup to read.
 */
using System;
using System.Web.UI;
using Unity;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Model;

namespace QuadaVan.Main
{
    public partial class GetDownload : Page
    {
        protected bool IsWebSite;
        protected long IDAB;
        protected bool IsPersonal = false;
        protected bool IsStandard = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation common = Helper.getContainer().Resolve<CommonInformation>();
            IAccountBookService accountService = Helper.getContainer().Resolve<AccountBookService>();

            IsWebSite = common.IsWebSite();

            IDAB = common.GetSessionIDAB();

            AccountBook model = accountService.GetAccountBookByIDAB(IDAB);
            if (model != null && model.Cpafirm == "p")
            {
                IsPersonal = true;
            }
            else if (model != null && model.Cpafirm == "s")
            {
                IsStandard = true;
            }
        }
    }
}
