/*
 * Receives a purchase form posted over Ajax, builds a PurchaseInfor record from its fields, saves
 * it through the purchase service and answers with JSON holding the new id. The CPANO request
 * value is looked up in both the CPA and reseller account books, and the record keeps it only when
 * either book has a valid entry for it. A blank name sends a notice email with the request
 * details, and the save still goes ahead afterwards. Any exception along the way, including a
 * failed mail send or save, becomes an error JSON carrying its message.
 */
using System;
using System.Linq;
using System.Web;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.Core.Model;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using System.Net.Mail;
using Zero.Core;
using System.Web.Services;
using System.Xml.Serialization;
using Unity;


namespace QuadaVan.Ajax.Soft
{
    /// <summary>
    /// SavePurchase 的摘要说明
    /// </summary>
    [WebService(Namespace="http://tempuri.org/")]
    [WebServiceBindingAttribute(ConformsTo =WsiProfiles.BasicProfile1_1)]
    public class SavePurchase : IHttpHandler,IRequiresSessionState 
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            try
            {
                IPurchaseInforService purchaseService = Helper.getContainer().Resolve<PurchaseInforService>();
                Entities entities = new Entities();
                
                string no = RequestHelper.GetString("CPANO", "");

                // Both lookups require FIsValid == 1, and a match in either book is enough for the
                // record to keep the number.
                var cpa = entities.TAccountBookCPA.FirstOrDefault(c => c.FNO == no && c.FIsValid == 1);

                var reseller = entities.TAccountBookReseller.FirstOrDefault(c => c.FNO == no && c.FIsValid == 1);

                Random ra = new Random();

                // Next() returns a non-negative int, so this string holds one to ten digits.
                string dd = ra.Next().ToString();

                PurchaseInfor data=new PurchaseInfor();

                data.Name = RequestHelper.GetString("txtName" ,"");
                data.Address = RequestHelper.GetString( "txtAddr","");
                data.ContactPerson = RequestHelper.GetString( "txtConPer","");
                data.ContactNO = RequestHelper.GetString("txtConNO" ,"");
                data.Email = RequestHelper.GetString("txtEmail" ,"");
                data.Country = RequestHelper.GetString( "ddlCountry","");
                data.UserCount =RequestHelper.GetInt( "userCount" ,1);
                data.MachineNO = "";
                data.SerialNumber ="";
                data.Amount =RequestHelper.GetDecimal( "txtAmount" ,0);
                data.IsCPA =RequestHelper.GetShort( "IsCPA",0);
                data.CPANo = "";
                // Takes six digits ending one before the last: for "1234567890", Substring(3, 6)
                // gives "456789". A number with fewer than seven digits makes Substring throw, and
                // the catch below reports it as an error.
                data.OrderNo = dd.Substring(dd.Length - 7, 6);

                data.Edition = RequestHelper.GetString("Edition", "P");
                data.Cur = RequestHelper.GetString("ddlCurrency", "USD");

                if ((cpa != null) || (reseller!=null))
                {
                    data.CPANo = no;

                }

                // A missing name only triggers the notice email; the save below still runs, unless
                // sending throws, in which case the save is skipped.
                if (data.Name == "")
                {
                    NoticeLester(context);
                }

                long id = purchaseService.Save(data);

                context.Response.Write(Json.Get(new { state = JsonCallBackType.Success, value = id }));

            }
            catch (Exception ex)
            {
                // Errors put the message under data, while success uses value, so the client has
                // to check state before reading either.
                context.Response.Write(Json.Get(new { state = JsonCallBackType.ErrorUnknow, data = ex.Message }));

                return;
            }
        }

        public void NoticeLester(HttpContext context)
        {
            var client = new SmtpClient();
            // Mail goes over SMTP to the local host on the default port, with no credentials set
            // here.
            client.Host = "127.0.0.1";

            MailMessage message = new MailMessage();
            message.From = new MailAddress("noreply@dravinex.example", "DraviNex");
            message.To.Add(new MailAddress("admin@dravinex.example", "Admin"));
            message.Subject = "PurchaseError";


            // Body starts out null and += concatenates onto it; the referrer, browser, client IP
            // and all request parameters are joined as HTML lines.
            message.Body += string.Format("URL:{0}<br/>", context.Request.UrlReferrer);
            message.Body += string.Format("Browser:{0}<br/>", context.Request.Browser.Browser);
            message.Body += string.Format("IP:{0}<br/>", context.Request.UserHostAddress);
            message.Body += string.Format("Params:{0}<br/>", context.Request.Params.ToString());

            message.IsBodyHtml = true;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            client.Send(message);
        }

        public bool IsReusable
        {
            get
            {
                // False makes ASP.NET create a fresh handler for each request.
                return false;
            }
        }
    }
}
