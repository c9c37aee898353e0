using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Report
{
    public partial class SCR : Zero.WebHelper.BasePage
    {
        protected long IDAB;
        protected string CompanyName;
        protected string Cur;
        protected string fidemp;

        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IAccountBookService accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            ICurrencyService currencyService = Helper.getContainer().Resolve<CurrencyService>();

            IDAB = commonInformation.GetSessionIDAB();
            CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
            Cur = currencyService.GetSystemCurrency(IDAB).Cur;

            fidemp = RequestHelper.GetString("salesmanid", "0");
        }
    }
}
