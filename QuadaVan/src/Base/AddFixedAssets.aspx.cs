/*
 * Handles a page request that adds a fixed asset to the account book held in the session.
 * Page_Load resolves its services from the Unity container, checks report access, and loads the
 * book's system currency and bill date range. Only when the request's sql value is "1" does it
 * read the asset fields from the request. It then rounds cost and rate to two decimals and saves
 * the asset unless an asset with the same code already exists. It sets either success or remind to
 * a message resource.
 */
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper.ViewModels;
using System.Management;
using System.Configuration.Install;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Net.Sockets;
using System.Web;
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Unity;
using Zero.WebHelper;

namespace QuadaVan.Base
{
    public class AddFixedAssets:BasePage
    {
        protected Label lblSQL;
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected String Cur = "";
        protected Int64 IDAB = 0;
        protected String remind = "";
        protected String success = "";
        protected DateTime billStartDate = DateTime.Now;
        protected DateTime billEndDate = DateTime.Now;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The access check runs before any session, request or database work, so a request
            // that fails it never reaches the save path.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            // 校验权限 账务模块～～～ 报表
            commonInformation.CheckAccessReport(SubscribeType.FunctionZone);
            //校验权限～～～
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            ISystemProfileService systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            IDAB = commonInformation.GetSessionIDAB();
            String SQL = RequestHelper.GetString("sql", "");
            SQLGetData dd = new SQLGetData();
            SQLSaveData save = new SQLSaveData();
            billStartDate = commonInformation.GetStartDate();
            billEndDate = commonInformation.GetEndDate();
                                                                                                      
            Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            if (SQL == "1")
            {
                //取值
                String code = RequestHelper.GetString("code", "");
                String nature = RequestHelper.GetString("nature", "");
                DateTime date = RequestHelper.GetDateTime("date", DateTime.Now);
                Decimal cost = RequestHelper.GetDecimal("cost", 0);
                String desc = RequestHelper.GetString("desc", "");
                Decimal rate = RequestHelper.GetDecimal("rate", 0);
                Boolean isAdd = true;
                DataTable dt = dd.FixedAssets(IDAB);
                // Rounds to two decimals through the N2 format. With comma grouping, 1234.567
                // formats as "1,234.57", the comma is stripped, and 1234.57 is parsed back.
                cost = Convert.ToDecimal(cost.ToString("N2").Replace(",",""));
                rate = Convert.ToDecimal(rate.ToString("N2").Replace(",",""));
                // Compares the code exactly and case-sensitively against every existing asset of
                // this book. The loop does not stop at a match, so the whole table is always
                // scanned.
                foreach (DataRow row in dt.Rows)
                {
                    if (row["FAssetsCode"].ToString() == code)
                    {
                        isAdd = false;
                    }
                }
                // The save runs only when no match was found. A duplicate code leaves the database
                // untouched and sets remind instead of success.
                if (isAdd)
                {
                    save.AddFixedAssets(IDAB, code, nature,
                    date, cost, desc, rate); 
                    success = Resources.Messages.Success;
                }
                else
                {
                    remind = Resources.Messages.FACodeExisted;
                }
            }

        }
    }
}
