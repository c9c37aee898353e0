/*
 * Handles a PayPal payment notification. It reads the raw posted body, appends
 * cmd=_notify-validate, and posts it back to the URL in the PaypalURL setting. When the reply is
 * VERIFIED and payment_status is Completed, it takes the account book, period and user from the
 * "custom" field. It then records the payment through subscribeService.UpdatePay. Finally it
 * emails that user an HTML confirmation, built by GetBodyText, listing the subscriptions UpdatePay
 * returns. Culture comes from option_selection3 first, so resource texts and dates in the email
 * are localised. Any exception is only traced, and the response body stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Net;
using System.IO;
using System.Text;
using System.Web.Services;
using Zero.Core.Model;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using System.Threading;
using System.Globalization;
using System.Net.Mail;
using Resources;
using System.Configuration;
using Unity;

namespace QuadaVan.Ajax.Paypal
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SetSubscribe : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ISubscribeService subscribeService = Helper.getContainer().Resolve<ISubscribeService>();
            IAccountBookService accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            IUserService userService = Helper.getContainer().Resolve<UserService>();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            // The culture defaults to en-gb when option_selection3 is absent. It is set on the
            // thread before any resource text is read.
            string culture = RequestHelper.GetString("option_selection3", "en-gb");

            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);

            try
            {
                string strURL = ConfigerHelper.GetString("PaypalURL");
                string strRealURL = @"https://www.paypal.com/cgi-bin/webscr";

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strURL);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // The whole body is read as bytes and decoded as ASCII, so the URL-encoded form
                // text goes back as it arrived. The extra cmd parameter asks PayPal to answer
                // VERIFIED or INVALID for this exact message.
                byte[] param = context.Request.BinaryRead(context.Request.ContentLength);
                string strRequest = Encoding.ASCII.GetString(param);
                strRequest += "&cmd=_notify-validate";
                // With ASCII encoding each character writes one byte, so the string length equals
                // the byte count sent.
                request.ContentLength = strRequest.Length;

                StreamWriter stOut = new StreamWriter(request.GetRequestStream(), Encoding.ASCII);
                stOut.Write(strRequest);
                // Closing the writer flushes and finishes the request body. This has to happen
                // before GetResponse.
                stOut.Close();

                StreamReader stIn = new StreamReader(request.GetResponse().GetResponseStream());
                string strResponse = stIn.ReadToEnd();
                stIn.Close();

                // An exact comparison: any reply other than VERIFIED updates nothing and sends no
                // email.
                if (strResponse == "VERIFIED")
                {
                    // "custom" is expected as "IDAB,period,userId". For example, "105,12,7" gives
                    // account book 105, period 12 and user 7, and these values override
                    // option_selection1 and option_selection2. If it has fewer than three parts,
                    // or a part is not numeric, the handler throws and the error is traced.
                    string[] arr = context.Request.Form["custom"].ToString().Split(',');

                    long IDAB = RequestHelper.GetLong("option_selection1", 0);
                    int selectTypePeriod = RequestHelper.GetInt("option_selection2", 0);
                    long idUser = 0;
                    if (arr != null && arr.Count() > 0)
                    {
                        IDAB = long.Parse(arr[0]);
                        selectTypePeriod = int.Parse(arr[1]);
                        idUser = long.Parse(arr[2]);
                    }

                    string payment_status = RequestHelper.GetString("payment_status", "");//交易状态
                    // Only Completed payments update the subscription and send mail. Other
                    // statuses end quietly.
                    if (payment_status == "Completed")
                    {
                        // The subscriptions returned here are the ones listed in the email table.
                        List<Subscribe> subscribes = subscribeService.UpdatePay(IDAB,selectTypePeriod);

                        //发送邮件
                        AccountBook accountBook = accountBookService.GetAccountBookByIDAB(IDAB);
                        // The recipient is this user's address, with their last name as the
                        // display name and in the greeting. Three fixed Bcc copies are added
                        // below.
                        User user =userService.GetUser(IDAB, idUser);
                        string toAddress = user.Email;
                        string[] toAddressArray = { toAddress };
                        SmtpClient client = new SmtpClient();
                        client.Host = "127.0.0.1";

                        MailMessage msg = new MailMessage();
                        msg.From = new MailAddress("noreply@mailhost.example", ControlText.DraviNex);
                        msg.To.Add(new MailAddress(toAddress, user.LastName));
                        msg.Bcc.Add("sales@mailhost.example");
                        msg.Bcc.Add("billing@mailhost.example");
                        msg.Bcc.Add("info@mailhost.example");
                        msg.Subject = InventoryText.ThxSubscribingWA;
                        msg.Body = GetBodyText(IDAB, user.LastName, subscribes);
                        msg.IsBodyHtml = true;
                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        client.Send(msg);
                    }
                }
                else if (strResponse == "INVALID")
                {

                }
            }
            catch (Exception ex)
            {
                // The error is written only to the trace. Nothing is written to the response, and
                // anything done before the exception, such as UpdatePay, stays done.
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the confirmation email as one HTML string. The stylesheet links are rooted at the
        /// WebSiteIP app setting. The body holds a greeting, today's date, a table of the
        /// subscribed items with each line's cost and a total, and closing lines. If WebSiteIP is
        /// missing, ToString throws. ProcessRequest's catch then traces it and no mail is sent,
        /// although the payment was already recorded.
        /// </summary>
        private string GetBodyText(long IDAB, string name, List<Subscribe> lists)
        {
            string host = ConfigurationManager.AppSettings["WebSiteIP"].ToString();
            StringBuilder sb = new StringBuilder();

            sb.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            sb.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
            sb.Append("<head ><title>Subscribe</title>");
            sb.Append("<meta content=\"IE=EmulateIE7\" http-equiv=\"X-UA-Compatible\">");
            sb.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/cupertino/jquery-ui-1.8rc3.custom.css\">", host);
            sb.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/ui.jqgrid.css\">", host);
            sb.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}/Content/zero.css\">", host);
            sb.Append("<style type=\"text/css\">");
            sb.Append(".titleClass");
            sb.Append("{color: #000066;font-size: 25px;font-weight: bolder;padding-top: 10px;padding-left: 10px;}");
            sb.Append(".titleSpace");
            sb.Append("{padding-top: 40px;}");
            sb.Append("h2");
            sb.Append("{background: #87CEFA;color: white;font-size: 18px;height:25px;padding:0 0 0 10px;}");
            sb.Append(".divC");
            sb.Append("{padding-left:20px;padding-top:30px;}");
            sb.Append(".fontKey");
            sb.Append("{color: red;font-size: 18px;}");
            sb.Append("body");
            sb.Append("{margin: 0;font-family: "+CFText.FontFamily + ";color: #666666;font-size: 14px;}");
            sb.Append("</style>");
            sb.Append("</head>");
            sb.AppendFormat("<body style=\"margin: 0px; font-family: {0}; font-size: 14px\">", CFText.FontFamily);
            sb.Append("<div>");
            sb.AppendFormat("<div ><br/><br/>Dear {0},</div>", name);
            sb.Append("<div ><br/><br/>" + InventoryText.ThxSubscribingWA + "</div>");
            sb.Append("<div ><br/>" + InventoryText.YouHaveSubscribedItems + " :</div>");
            sb.AppendFormat("<div ><br/>" + InventoryText.SubscriptionDate + " : {0}</div>", FormatDate(DateTime.Now));
            sb.Append("<div><br /></div>");
            // An empty list produces no table and no total row, only the surrounding text.
            if (lists.Count > 0)
            {
                sb.Append("<table border='1' cellpadding='5' cellspacing='0'>");
                sb.Append("<tr style='background-color: #deedf7; color: #224499;'><td align='center'>" + InventoryText.Type + "</td><td align='center'>" + InventoryText.Details + "</td><td align='center'>" + InventoryText.PaidDate + "</td><td align='center'>" + InventoryText.SubscriptionPeriod + "</td><td align='center'>" + WebText.Currency + "</td><td align='center'>" + InventoryText.Cost + "</td></tr>");
                string type = "";
                string detail = "";
                // Today's date is shown as the paid date on every row.
                DateTime dt = DateTime.Now.Date;
                decimal total = 0;
                decimal amount = 0;
                string cur = "";
                foreach (Subscribe sub in lists)
                {
                    type = "";
                    detail = "";

                    // Subscriptions with no extra user accounts are named by type: full package,
                    // functions zone, or otherwise reports zone. Any with user accounts are named
                    // multi-users zone.
                    if (sub.UserAccount == 0)
                    {
                        if (sub.Type == SubscribeType.ReportAll)
                            type = InventoryText.FullPackage;
                        else if (sub.Type == SubscribeType.FunctionZone)
                            type = InventoryText.FunctionsZone;
                        else
                            type = InventoryText.ReportsZone;
                    }
                    else
                        type = InventoryText.MultiUsersZone;
                    if (sub.UserAccount == 0)
                    {
                        if (sub.Type == SubscribeType.FunctionZone)
                        {
                            detail = SubscribeString.FunctionZoneDetail;
                        }
                        else
                        {
                            detail = sub.Type;
                        }
                        // The cost is the monthly amount times the months. For example, 10 × 12 =
                        // 120, and that amount is added to the total.
                        amount = sub.Amount * sub.Period;
                        total = total + sub.Amount * sub.Period;
                    }
                    else
                    {
                        if (sub.UserAccount == 1)
                            detail = sub.Type + " " + string.Format(InventoryText.UserCount, sub.UserAccount);
                        else
                            detail = sub.Type + " " + string.Format(InventoryText.UserCount, sub.UserAccount);

                        // Multi-user lines also multiply by the user count. For example, 5 × 12
                        // months × 3 users = 180.
                        amount = sub.Amount * sub.Period * sub.UserAccount;
                        total = total + sub.Amount * sub.Period * sub.UserAccount;
                    }
                    // MonthCount is formatted into the template before AppendFormat runs, so {3}
                    // is never used. Currency {5} comes before cost {4} to match the header, where
                    // currency precedes cost.
                    sb.AppendFormat("<tr ><td>{0}</td><td>{1}</td><td align='center'>{2}</td><td align='center'>" + string.Format(InventoryText.MonthCount,sub.Period) + "</td><td align='center'>{5}</td><td align='right'>{4}</td></tr>", type, detail, FormatDate(dt), sub.Period, Common.FormatAmountReport(amount), sub.Cur);

                    // A full package also lists its four parts: sales, purchase and various
                    // reports, plus the functions zone. Those rows show the Included text in place
                    // of a cost and add nothing to the total.
                    if (sub.Type == SubscribeType.ReportAll)
                    {
                        detail = SubscribeType.ReportSales;
                        type = InventoryText.ReportsZone;
                        sb.AppendFormat("<tr ><td>{0}</td><td>{1}</td><td align='center'>{2}</td><td align='center'>" + string.Format(InventoryText.MonthCount,sub.Period) + "</td><td align='center'>{5}</td><td align='right'>{4}</td></tr>", type, detail, FormatDate(dt), sub.Period, InventoryText.Included, sub.Cur);

                        detail = SubscribeType.ReportPur;
                        type = InventoryText.ReportsZone;
                        sb.AppendFormat("<tr ><td>{0}</td><td>{1}</td><td align='center'>{2}</td><td align='center'>" + string.Format(InventoryText.MonthCount, sub.Period) + "</td><td align='center'>{5}</td><td align='right'>{4}</td></tr>", type, detail, FormatDate(dt), sub.Period, InventoryText.Included, sub.Cur);

                        detail = SubscribeType.ReportVarious;
                        type = InventoryText.ReportsZone;
                        sb.AppendFormat("<tr ><td>{0}</td><td>{1}</td><td align='center'>{2}</td><td align='center'>" + string.Format(InventoryText.MonthCount,sub.Period) + "</td><td align='center'>{5}</td><td align='right'>{4}</td></tr>", type, detail, FormatDate(dt), sub.Period, InventoryText.Included, sub.Cur);


                        detail = SubscribeString.FunctionZoneDetail;
                        type = InventoryText.FunctionsZone;
                        sb.AppendFormat("<tr ><td>{0}</td><td>{1}</td><td align='center'>{2}</td><td align='center'>" + string.Format(InventoryText.MonthCount,sub.Period) + "</td><td align='center'>{5}</td><td align='right'>{4}</td></tr>", type, detail, FormatDate(dt), sub.Period, InventoryText.Included, sub.Cur);
                    }

                    // The total row shows the currency of the last subscription in the list.
                    cur = sub.Cur;
                }
                // The placeholders are swapped again here: {1} is the currency and {0} the
                // formatted total, matching the column order.
                sb.AppendFormat("<tr ><td colspan='3'>&nbsp;</td><td align='right'>" + InventoryText.Total + ":</td><td align='center'>{1}</td><td align='right'>{0}</td></tr>", Common.FormatAmountReport(total), cur);

                sb.Append("</table>");
            }

            sb.Append("<div ><br/>" + InventoryText.YouWillReceiveSubscribe + "</div>");
            sb.Append("<div ><br/>" + InventoryText.BestRegards + ",</div>");
            sb.Append("<div ><br/>" + InventoryText.CustomerServicesDept + "</div>");
            sb.Append("<div >" + WebText.WACom + "</div>");
            sb.Append("</div></div></div>");


            sb.Append("</body>");
            sb.Append("</html>");

            return sb.ToString();
        }

        /// <summary>
        /// Uses the thread culture that ProcessRequest set from option_selection3.
        /// </summary>
        private string FormatDate(DateTime date)
        {
            return date.ToShortDateString();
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
