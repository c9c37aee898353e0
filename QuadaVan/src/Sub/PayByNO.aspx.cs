/*
 * Builds a PayPal cart checkout redirect for the subscription given by the "no" parameter. It uses
 * the session account's currency, total and item fields from ISubscribeService. When there is
 * nothing to pay, the user is sent to the page under Subscribe named by the url parameter.
 */
using System;
using System.Web;
using System.Web.UI;


using Unity;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.Core.Infrastructure;

namespace QuadaVan.Sub
{
    public partial class PayByNO : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            ISubscribeService ss = Helper.getContainer().Resolve<ISubscribeService>();
            string url = RequestHelper.GetString("url", "");
            string hql = "";
            int no = RequestHelper.GetInt("no", 0);

            long idAB = c.GetSessionIDAB();

            if (no > 0)
            {
                Random random = new Random();
                string PaypalURL = ConfigerHelper.GetString("PaypalURL");
                string PaypayUser = ConfigerHelper.GetString("PaypayUser");
                // A random number is appended to the return URL as parameter z.
                string returnURL = ConfigerHelper.GetString("OfficalSite") + "/main/index.aspx?SP=1" + "&z=" + random.Next().ToString();
                string notifyURL = ConfigerHelper.GetString("OfficalSite") + "/Ajax/Paypal/SetSubscribe.ashx";
                string currency = ss.GetSubscribeCurrency(idAB, no);

                // The out parameter hql carries the extra query-string item fields. An empty value
                // means no checkout redirect is made.
                decimal total = ss.GetSubscribeTotal(idAB, no, out hql);
                total = Math.Round(total, 2);

                if (hql != "")
                {
                    // custom packs the account ID, subscription number and session user ID,
                    // separated by commas. A one-argument Response.Redirect ends the response, so
                    // the fallback redirect below runs only when this line is skipped.
                    Response.Redirect(PaypalURL + "?cmd=_cart&upload=1&currency_code=" + currency +
                        "&business=" + PaypayUser + hql + "&item_name=DraviNex&amount=" + total +
                        "&return=" + returnURL + "&notify_url=" + notifyURL +
                        "&option_name1=IDAB&option_selection1=" + idAB +
                        "&option_name2=NO&option_selection2=" + no +
                        "&custom=" + idAB + "," + no + "," + Session[SessionName.IDUser].ToString());
                }
            }

            Response.Redirect(RequestHelper.GetPath() + "Subscribe/" + url);
        }
    }
}
