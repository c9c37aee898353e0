/*
 * Registers a five-part activation code against a machine number. The parts first to fifth are
 * joined with hyphens to form the code. When commonInformation.IsWebSite() is true, it looks up
 * the purchase record and binds the machine number if the record is unbound or already bound to
 * that machine and the user count and edition match. It then writes a success JSON whose value is
 * "cancel". Otherwise it forwards the same parameters to this handler's path on the site named by
 * the OfficalSite app setting and relays the reply text, so the web site branch answers the other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Unity;
using Zero.WebHelper;
using System.Threading;
using System.Globalization;
using Zero.Core.Infrastructure;
using System.Net;
using Zero.Core.Services;
using System.IO;
using System.Text;
using Zero.Core.Model;
using Zero.Core;
namespace QuadaVan.Ajax.Soft
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SaveActivation : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            // Language defaults to en-gb. Both cultures are set so that Resources.InventoryText
            // messages come out in that language. An unknown culture name makes CultureInfo throw
            // before anything is written.
            string act = RequestHelper.GetString("Language", "en-gb");
            Thread.CurrentThread.CurrentCulture = new CultureInfo(act);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(act);
            IPurchaseInforService purchaseInforService = Helper.getContainer().Resolve<PurchaseInforService>();

            context.Response.ContentType = "text/plain";
            string first = RequestHelper.GetString("first", "");
            string second = RequestHelper.GetString("second", "");
            string third = RequestHelper.GetString("third", "");
            string forth = RequestHelper.GetString("forth", "");
            string fifth = RequestHelper.GetString("fifth", "");
            string machNo = RequestHelper.GetString("no", "");
            // Missing parts default to empty, so a request with only first=AB gives the code
            // "AB----".
            string activations = string.Format("{0}-{1}-{2}-{3}-{4}", first, second, third, forth, fifth);
            // userno defaults to "1" and is compared as text against UserCount.ToString(), so "01"
            // does not match a count of 1.
            string userNo = RequestHelper.GetString("userno", "1");
            string edition = RequestHelper.GetString("Edition", "P");
            if (commonInformation.IsWebSite())
            {
                PurchaseInfor purchaseInfor = purchaseInforService.Get(activations);
                // An empty MachineNO marks an unclaimed code, and an equal one allows activating
                // again on the same machine. A missing record, or one bound to another machine,
                // gets the code-already-used message.
                if (purchaseInfor != null && (purchaseInfor.MachineNO == "" || purchaseInfor.MachineNO == machNo))
                {
                    if (purchaseInfor.UserCount.ToString() == userNo && edition == purchaseInfor.Edition)
                    {
                        // Saving binds the code to this machine, so a later request from a
                        // different machine falls into the already-used branch.
                        purchaseInfor.MachineNO = machNo;
                        purchaseInforService.Save(purchaseInfor);
                    }
                    else
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgRegisterDifferent,"")));
                        return;
                    }
                }
                else
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgRegisterCodeBeUsed, "")));
                    return;
                }
            }
            else
            {
                try
                {
                    string proStr = "";
                    //第一步：Reqeust.WebRequest和Reqeust.WebResponse类需要调用Create方法来初始化新的实例
                    string webServices = System.Configuration.ConfigurationManager.AppSettings["OfficalSite"].ToString();
                    string requestUri = webServices + "/Ajax/Soft/SaveActivation.ashx?";

                    #region 基本参数
                    requestUri += string.Format("first=" + first + "&");
                    requestUri += string.Format("second=" + second + "&");
                    requestUri += string.Format("third=" + third + "&");
                    requestUri += string.Format("forth=" + forth + "&");
                    requestUri += string.Format("fifth=" + fifth + "&");
                    requestUri += string.Format("no=" + machNo + "&");
                    requestUri += string.Format("userno=" + userNo + "&");
                    requestUri += string.Format("Edition=" + edition + "&");
                    requestUri += string.Format("language=" + act + "&");
                    #endregion
                    // The parameter names match the ones this handler reads, so the remote copy
                    // processes the same registration in its web site branch.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUri);
                    request.Method = "GET";
                    //第二步：一旦建立request，借助Response访问互联网资源返回的HttpWebResponse可获取想要访问的数据。
                    Encoding responseEncoding = Encoding.GetEncoding("utf-8");
                    // GetResponse throws a WebException for network failures and for error status
                    // codes, and both land in the catch.
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    StreamReader reader = new StreamReader(response.GetResponseStream(), responseEncoding);
                    proStr = reader.ReadToEnd();

                    // The remote body is passed through unchanged, so the client receives the
                    // remote's success or error JSON as it is.
                    context.Response.Write(proStr);
                }
                catch (Exception ex)
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgRegisterConnectInternet,"")));
                }
                // Returning here keeps the success JSON below from being appended after the
                // relayed or error text.
                return;
            }

            // Reached only in the web site branch, after the record has been saved.
            MessageJson messageJson = new MessageJson();
            messageJson.Key = JsonCallBackType.Success;
            messageJson.Value = "cancel";
            context.Response.Write(Json.Get(new KeyValuePair<string, MessageJson>(messageJson.Key, messageJson)));

        }

        /// <summary>
        /// Returning false gives each request a new handler instance.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }


    }
}
