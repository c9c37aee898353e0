/*
 * Holds two pages that share a namespace. EditSalesCust only stores the session account-book id
 * for its markup. EditFixedAssets resolves its services, exposes the system currency and billing
 * period to the markup, and then branches on the "sql" query value. With "0" it checks report
 * access and deletes the fixed asset named by "code". With "2" it checks access, rounds cost and
 * rate to two decimals and saves the edited asset. Both of those branches then redirect to the
 * fixed-asset search page, and any other value just renders the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zero.WebHelper;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Text;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Unity;


namespace QuadaVan.Base
{
    public partial class EditSalesCust : System.Web.UI.Page
    {
        protected HtmlForm formSQL;
        protected HtmlGenericControl remind;
        protected long IDAB = 0;
#region Event process method
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation CommonInformation = Helper.getContainer().Resolve<CommonInformation>();
            // Exposed to the markup as the current account-book id.
            IDAB = CommonInformation.GetSessionIDAB();

        }

#endregion


    }



    public partial class EditFixedAssets : System.Web.UI.Page
    {

        protected string Cur = "";
        protected long IDAB = 0;
        protected DateTime billStartDate = DateTime.Now;
        protected DateTime billEndDate = DateTime.Now;
        /// <summary>
        /// The services are kept in fields so the markup can call them after Page_Load.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        #region Event process method
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation CommonInformation = Helper.getContainer().Resolve<CommonInformation>();
            commonInformation = CommonInformation;
            // The local variable shadows the field, and the next line copies it across.
            IAccountBookService accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            this.accountBookService = accountBookService;
            ISystemProfileService systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();

            IDAB = CommonInformation.GetSessionIDAB();

            // An absent value gives "", which matches neither branch, so the page only renders.
            String sql = RequestHelper.GetString("sql", "");
            SQLSaveData SQLSavedata = new SQLSaveData();

            Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            billStartDate = CommonInformation.GetStartDate();
            billEndDate = CommonInformation.GetEndDate();
            if (sql == "0")
            {
                // The access check runs before the delete, so a denied check must stop the request
                // before any data changes.
                CommonInformation.CheckAccessReport(Zero.Core.Infrastructure.SubscribeType.FunctionZone);
                String code = RequestHelper.GetString("code", "");
                SQLSavedata.DelFixedAssets(IDAB, code);
                // The one-argument Redirect ends the response, so nothing after it in Page_Load
                // runs.
                Response.Redirect(
                     RequestHelper.GetPath() + "Base/SearchFixedAssets.aspx?range=ALL" +
                     "&range2=ALL");

            }
            else if (sql == "2")
            {
                CommonInformation.CheckAccessReport(Zero.Core.Infrastructure.SubscribeType.FunctionZone);
                String code = RequestHelper.GetString("code", "");
                String nature = RequestHelper.GetString("nature", "");
                // A missing or unparsable date falls back to the current time.
                DateTime date = RequestHelper.GetDateTime("date", DateTime.Now);
                decimal cost = RequestHelper.GetDecimal("cost", 0);
                String desc = RequestHelper.GetString("desc", "");
                decimal rate = RequestHelper.GetDecimal("rate", 0);
                // Formatting with "N2" rounds to two places and adds group separators, which are
                // stripped before parsing back, e.g. 1234.567 becomes "1,234.57" and then 1234.57.
                // This only holds where the group separator is a comma.
                cost = Convert.ToDecimal(cost.ToString("N2").Replace(",", ""));
                rate = Convert.ToDecimal(rate.ToString("N2").Replace(",", ""));

                SQLSavedata.EditFixedAssets(IDAB, code, nature, date, cost, desc, rate);

                Response.Redirect(
                     RequestHelper.GetPath() + "Base/SearchFixedAssets.aspx?range=ALL" +
                     "&range2=ALL");

            }

        }

        #endregion





    }
}
