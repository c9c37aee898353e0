using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.Core.Model;
using System.Data;
using Zero.WebHelper;
using System.Text;
using Unity;

namespace QuadaVan.Sub
{
    public partial class SaveSubscribe : System.Web.UI.Page
    {
        string RegistType = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            ISubscribeService sService = Helper.getContainer().Resolve<ISubscribeService>();

            long IDAB = commonInformation.GetSessionIDAB();

            RegistType = commonInformation.GetRegistType();  // r: Account version

            List<Subscribe> subscribe = new List<Subscribe>();

            Subscribe s = null;


            DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            string itemname = "";
            decimal totalAmt = 0;
            decimal priceC = 0;

            decimal rate = 1;
            string strRate = "";
            string itemUrl = "";

            int all = RequestHelper.GetInt("all", 0);
            
            
            int RS = RequestHelper.GetInt("RS", 0);  // Sales Report

            int RP = RequestHelper.GetInt("RP", 0);  // Purchase Report

            int RV = RequestHelper.GetInt("RV", 0);  // Various Report

            int RF = RequestHelper.GetInt("RF", 0);  // Function

            string curR = RequestHelper.GetString("ddlCurrency", "USD");  // currency

            int upPeriod = RequestHelper.GetInt("UP", 0);   // 12-month || 6-month || 1-month

            int user = RequestHelper.GetInt("txtUser", 0);       // user account

            int j = 1;

            switch (curR)
            {
                case "USD":
                    rate = 1;
                    break;
                case "AUD":
                    rate = 0.9085m;
                    break;
                case "CAD":
                    rate = 0.9545m;
                    break;
                case "EUR":
                    rate = 0.6946m;
                    break;
                case "GBP":
                    rate = 0.6089m;
                    break;
                case "INR":
                    rate = 44.105m;
                    break;
                case "JPY":
                    rate = 76.715m;
                    break;
                case "NZD":
                    rate = 1.1385m;
                    break;
                case "PKR":
                    rate = 86.6m;
                    break;
                case "TWD":
                    rate = 28.879m;
                    break;
                case "ILS":
                    rate = 3.5775m;
                    break;
                case "DKK":
                    rate = 5.2092m;
                    break;
                case "CZK":
                    rate = 17.086m;
                    break;
                case "BRL":
                    rate = 1.6046m;
                    break;
                case "MYR":
                    rate = 2.9813m;
                    break;
                case "MXN":
                    rate = 27.903m;
                    break;
                case "NOK":
                    rate = 5.4811m;
                    break;
                case "PHP":
                    rate = 42.641m;
                    break;
                case "PLN":
                    rate = 2.9232m;
                    break;
                case "SEK":
                    rate = 6.4409m;
                    break;
                case "CHF":
                    rate = 0.7906m;
                    break;
                case "THB":
                    rate = 29.836m;
                    break;
                case "TRY":
                    rate = 1.7940m;
                    break;
            }



            if (all > 0)
            {

                s = new Subscribe();
                s.IDAB = IDAB;
                s.IsPaid = 0;
                s.Type = SubscribeType.ReportAll;
                itemname += String.Format("Full Package - All analysis in Reports Zone ({0}-month)  ", all);
                s.SubscribeDate = now;
                s.UserAccount = 0;
                s.RefNO = 0;
                s.PayDate = new DateTime(1900, 1, 1);
                s.Period = all;
                s.Cur = curR;
                if (all == 1)
                {
                    priceC = 3.9m * rate;
                }
                else if (all == 6)
                {
                    priceC = 2.9m * rate;
                }
                else if (all == 12)
                {
                    priceC = 1.9m * rate;
                }

                strRate = priceC.ToString("0.00");
                s.Amount = Convert.ToDecimal(strRate);
                totalAmt += s.Amount * s.Period;
                subscribe.Add(s);
                itemUrl += GetUrlStringBySubscribe(s, j);
                j++;

            }
            else
            {

                // Sales Report
                if (RS > 0)
                {
                    s = new Subscribe();
                    s.IDAB = IDAB;
                    s.IsPaid = 0;
                    s.Type = SubscribeType.ReportSales;
                    s.SubscribeDate = now;
                    s.UserAccount = 0;
                    s.RefNO = 0;
                    s.PayDate = new DateTime(1900, 1, 1);
                    s.Period = RS;
                    itemname += String.Format("Reports Zone - {0} ({1}-month)  ", s.Type, s.Period);
                    s.Cur = curR;
                    if (RS == 1)
                    {
                        priceC = 1.95m * rate;
                    }
                    else if (RS == 6)
                    {
                        priceC = 1.45m * rate;
                    }
                    else if (RS == 12)
                    {
                        priceC = 0.95m * rate;
                    }

                    strRate = priceC.ToString("0.00");
                    s.Amount = Convert.ToDecimal(strRate);
                    totalAmt += s.Amount * s.Period;
                    subscribe.Add(s);
                    itemUrl += GetUrlStringBySubscribe(s, j);
                    j++;
                }

                
                if (RP > 0)
                {
                    s = new Subscribe();
                    s.IDAB = IDAB;
                    s.IsPaid = 0;
                    s.Type = SubscribeType.ReportPur;
                    s.SubscribeDate = now;
                    s.UserAccount = 0;
                    s.RefNO = 0;
                    s.PayDate = new DateTime(1900, 1, 1);
                    s.Period = RP;
                    itemname += String.Format("Reports Zone - {0} ({1}-month)  ", s.Type, s.Period);
                    s.Cur = curR;
                    if (RP == 1)
                    {
                        priceC = 1.95m * rate;
                    }
                    else if (RP == 6)
                    {
                        priceC = 1.45m * rate;
                    }
                    else if (RP == 12)
                    {
                        priceC = 0.95m * rate;
                    }
                    strRate = priceC.ToString("0.00");
                    s.Amount = Convert.ToDecimal(strRate);
                    totalAmt += s.Amount * s.Period;
                    subscribe.Add(s);
                    itemUrl += GetUrlStringBySubscribe(s, j);
                    j++;

                }

                if (RV > 0)
                {
                    s = new Subscribe();
                    s.IDAB = IDAB;
                    s.IsPaid = 0;
                    if (RegistType == "s")
                    {
                        //standard
                        s.Type = SubscribeType.PremiumServices;
                    }
                    else
                    {
                        s.Type = SubscribeType.ReportVarious;
                    }

                    s.SubscribeDate = now;
                    s.UserAccount = 0;
                    s.RefNO = 0;
                    s.PayDate = new DateTime(1900, 1, 1);
                    s.Period = RV;

                    if (RegistType == "s")
                    {
                        itemname += String.Format("Standard Accounting - {0} ({1}-month)  ", s.Type, s.Period);
                    }
                    else
                    {
                        itemname += String.Format("Reports Zone - {0} ({1}-month)  ", s.Type, s.Period);
                    }

                    s.Cur = curR;

                    if (RegistType == "s")
                    {
                        if (RV == 1)
                        {
                            priceC = 3.95m * rate;
                        }
                        else if (RV == 6)
                        {
                            priceC = 2.95m * rate;
                        }
                        else if (RV == 12)
                        {
                            priceC = 1.95m * rate;
                            
                        }
                    }
                    else
                    {
                        if (RV == 1)
                        {
                            priceC = 1.95m * rate;
                        }
                        else if (RV == 6)
                        {
                            priceC = 1.45m * rate;
                        }
                        else if (RV == 12)
                        {
                            priceC = 0.95m * rate;

                        }

                    }
                    strRate = priceC.ToString("0.00");
                    s.Amount = Convert.ToDecimal(strRate);
                    totalAmt += s.Amount * s.Period;
                    subscribe.Add(s);
                    itemUrl += GetUrlStringBySubscribe(s, j);
                    j++;

                }

                if (RF > 0)
                {
                    s = new Subscribe();
                    s.IDAB = IDAB;
                    s.IsPaid = 0;
                    s.Type = SubscribeType.FunctionZone;

                    s.SubscribeDate = now;
                    s.UserAccount = 0;
                    s.RefNO = 0;
                    s.PayDate = new DateTime(1900, 1, 1);
                    s.Period = RF;
                    itemname += String.Format("Functions Zone - {1} ({0}-month)", s.Period,SubscribeString.FunctionZoneDetail);
                    s.Cur = curR;

                    if (RF == 1)
                    {
                        priceC = 1.95m * rate;
                    }
                    else if (RF == 6)
                    {
                        priceC = 1.45m * rate;
                    }
                    else if (RF == 12)
                    {
                        priceC = 0.95m * rate;

                    }
                    strRate = priceC.ToString("0.00");
                    s.Amount = Convert.ToDecimal(strRate);
                    totalAmt += s.Amount * s.Period;
                    subscribe.Add(s);
                    itemUrl += GetUrlStringBySubscribe(s, j);
                    j++;

                }
            }

            if (upPeriod > 0 && user > 0)
            {

                s = new Subscribe();
                s.IDAB = IDAB;
                s.IsPaid = 0;
                s.Type = SubscribeType.User;
                s.Period = upPeriod;
                s.SubscribeDate = now;
                s.UserAccount = user;
                s.RefNO = 0;
                s.PayDate = new DateTime(1900, 1, 1);
                itemname += String.Format("Multi-Users Access Right - {0} Users ({1}-month)  ", s.UserAccount, s.Period);
                s.Cur = curR;

                if (RegistType == "s")
                {
                    if (upPeriod == 12)
                    {
                        priceC = 0.5m * rate;
                    }
                    else if (upPeriod == 6)
                    {
                        priceC = 0.7m * rate;
                    }
                    else
                    {
                        priceC = 0.9m * rate;
                    }
                }
                else
                {
                    if (upPeriod == 12)
                    {
                        priceC = 0.5m * rate;
                    }
                    else if (upPeriod == 6)
                    {
                        priceC = 0.7m * rate;
                    }
                    else
                    {
                        priceC = 0.9m * rate;
                    }
                }
                strRate = priceC.ToString("0.00");
                s.Amount = Convert.ToDecimal(strRate);
                totalAmt += s.Amount * s.Period * s.UserAccount;
                subscribe.Add(s);
                itemUrl += GetUrlStringBySubscribe(s, j);
                j++;

            }


            if (subscribe.Count > 0)
            {
                Random r = new Random();
                int no = sService.Save(IDAB, subscribe);
                string url = ConfigerHelper.GetString("PaypalURL");
                string user1 = ConfigerHelper.GetString("PaypayUser");
                string returnURL = ConfigerHelper.GetString("OfficalSite") + "/main/index.aspx?SP=1&z=" + r.Next().ToString();
                string notify = ConfigerHelper.GetString("OfficalSite") + "/Ajax/Paypal/SetSubscribe.ashx";

                Response.Redirect(url
                    + "?cmd=_cart&upload=1"
                    + "&currency_code=" + curR
                    + "&business=" + user1
                    + itemUrl
                    + "&item_name=" + "DraviNex" + ""
                    + "&ITEMAMT=" + totalAmt + ""
                    + "&return=" + returnURL + "" //客户完成付款后跳转的页面 
                    + "&notify_url=" + notify + ""  //服务器根据客户的支付结果返回 相关参数到该页面 
                    + "&option_name1=IDAB" + "&option_selection1=" + IDAB.ToString()
                    + "&option_name2=NO" + "&option_selection2=" + no.ToString()  //for check data receive correctly
                    + "&option_name3=Language" + "&option_selection3=" + commonInformation.GetLanguage()
                    + "&custom=" + IDAB.ToString() + "," + no.ToString() + "," + Session[SessionName.IDUser].ToString()   //only one param here----for dafeult into payment ref No
                    );

            }


               

                Response.Redirect("/main/index.aspx");
        }



        private string GetUrlStringBySubscribe(Subscribe sub,int i)
        {
            string itemname = "";
            string subCustomer = "";
            decimal subMount = 0;

            if (sub != null)
            {
                if (sub.Type == SubscribeType.ReportAll)
                {
                    subCustomer = string.Format("Full Package - All Items in Reports Zone and Functions Zone ({0}-month)  ", sub.Period);
                    subMount = sub.Amount * sub.Period;
                }
                else if (sub.Type == SubscribeType.User)
                {
                    subCustomer = string.Format("Multi-Users Access Right - {0} Users ({1}-month)  ", sub.UserAccount, sub.Period);
                    subMount = sub.Amount * sub.Period * sub.UserAccount;
                }
                else
                {
                    if (sub.Type == SubscribeType.FunctionZone)
                    {
                        subCustomer = Server.UrlEncode(String.Format("Functions Zone - {1} ({0}-month) ",sub.Period,SubscribeString.FunctionZoneDetail));
                        
                    }
                    else if (sub.Type == SubscribeType.PremiumServices)
                    {
                        subCustomer = string.Format("Standard Accounting - {0} ({1}-month)  ", sub.Type, sub.Period);
                    }
                    else
                    {
                        subCustomer = string.Format("Reports Zone - {0} ({1}-month)  ", sub.Type, sub.Period);

                    }
                    subMount = sub.Amount * sub.Period;
                }

                itemname = string.Format("&item_name_{0}={2}&amount_{0}={3}", i, sub.Type,subCustomer,subMount);

            }

            return itemname;
        }
    }
}
