/*
 * Deletes a prepared bill together with every settlement bill linked to it, for the session's
 * IDAB, and answers with JSON. ProcessRequest reads the "type" query value, sets the consign flag,
 * and routes to one of three delete methods: receipt, payment or expense. Each method lists the
 * settlement bills through GetSettleBill, deletes them one by one, then deletes the prepared bill
 * given by "id". It returns a success result with a redirect URL, or the exception message as an
 * unknown error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Web;
using System.Web.SessionState;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using System.Web.Services;
using Zero.Core.Services;
using Zero.Core.Model;
using System.Web.Script.Serialization;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// DeleteBillAll 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteBillAll : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Set only by ProcessRequest and read by the receipt and payment delete methods, so
        /// ProcessRequest must run first; the expense method ignores it.
        /// </summary>
        protected bool isConsign = false;
        ICommonInformation commonInformation;
        IBillService billService;

        public void ProcessRequest(HttpContext context)
        {
            // Services are resolved on every request rather than in a constructor, so the delete
            // methods depend on ProcessRequest having filled these fields.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            billService = Helper.getContainer().Resolve<BillService>();
            context.Response.ContentType = "text/plain";
            
            // For example, "ConOut" sets the consign flag and takes the receipt branch, while
            // "Con" sets the flag but falls through to the payment branch.
            string type = RequestHelper.GetString("type", "");
            if (type == "Con" || type == "ConOut")
            {
                isConsign = true;    //是否是寄售
            }

            if (type == "Sal" || type == "ConOut")
            {
                context.Response.Write(DeleteSalesCusAll());
            }
            else if (type == "Exp")
            {
                context.Response.Write(DeleteExpenseAll());
            }
            else
            {
                // Any type not matched above, including a missing one (which reads as ""), ends up
                // here and deletes payment bills without the consign flag.
                context.Response.Write(DeletePurSupAll());
            }
        }


        /// <summary>
        /// Delete SalesCus
        /// </summary>
        public string DeleteSalesCusAll()
        {
            try
            {
                MessageJson message = new MessageJson();
                string result = "";
                // A missing "id" reads as 0; the settlement lookup still runs with 0, but the
                // prepared-bill delete below is skipped.
                long IDBillPrepare = RequestHelper.GetLong("id", 0);
                long IDAB = commonInformation.GetSessionIDAB();
                List<Bill> bills = new List<Bill>();

                // The extra true argument marks the consign variant of both the lookup and the
                // deletes, keeping them on the same bill set.
                if (isConsign)
                {
                    bills = billService.GetSettleBill(IDAB, BusinessType.Receipt, IDBillPrepare, true).ToList();
                }
                else
                {
                    bills = billService.GetSettleBill(IDAB, BusinessType.Receipt, IDBillPrepare).ToList();
                }

                // Settlement bills are deleted before the prepared bill they belong to, each in a
                // separate DeleteBill call. If one call throws, the deletes already issued are not
                // undone here.
                if (bills != null && bills.Count > 0)
                {
                    List<string> result2 = new List<string>();
                    foreach (var bill in bills)
                    {
                        if (isConsign)
                        {
                            billService.DeleteBill(IDAB, bill.IDBill, true);
                        }
                        else
                        {
                            billService.DeleteBill(IDAB, bill.IDBill);
                        }
                    }
                }
                if (IDBillPrepare > 0)
                {
                    if (isConsign)
                    {
                        billService.DeleteBill(IDAB, IDBillPrepare, true);
                    }
                    else
                    {
                        billService.DeleteBill(IDAB, IDBillPrepare);
                    }
                }
                // The client is expected to follow the "url" key to the list page once deletion
                // succeeds.
                result = JsonCallBackType.Success;
                message.Key = "url";
                message.Value = RequestHelper.GetPath() + "Bill/List?type=exp";
                message.ControlName = "";
                return Json.Get(new { result, message });

            }
            catch (Exception e)
            {
                // Any exception from the lookup or a delete is turned into an ErrorUnknow JSON
                // reply rather than an HTTP error.
                return Json.Get(new { result = JsonCallBackType.ErrorUnknow, message = e.Message });
            }
        }

        /// <summary>
        /// PurSup
        /// </summary>
        public string DeletePurSupAll()
        {
            try
            {
                MessageJson message = new MessageJson();
                string result = "";
                long IDBillPrepare = RequestHelper.GetLong("id", 0);
                long IDAB = commonInformation.GetSessionIDAB();
                List<Bill> bills = new List<Bill>();

                if (isConsign)
                {
                    // Payment bills use BusinessType.Payment; otherwise the flow matches the
                    // receipt method step for step.
                    bills = billService.GetSettleBill(IDAB, BusinessType.Payment, IDBillPrepare, true).ToList();
                }
                else
                {
                    bills = billService.GetSettleBill(IDAB, BusinessType.Payment, IDBillPrepare).ToList();
                }

                if (bills != null && bills.Count > 0)
                {
                    List<string> result2 = new List<string>();
                    foreach (var bill in bills)
                    {
                        if (isConsign)
                        {
                            billService.DeleteBill(IDAB, bill.IDBill, true);
                        }
                        else
                        {
                            billService.DeleteBill(IDAB, bill.IDBill);
                        }
                    }
                }
                if (IDBillPrepare > 0)
                {
                    if (isConsign)
                    {
                        billService.DeleteBill(IDAB, IDBillPrepare, true);
                    }
                    else
                    {
                        billService.DeleteBill(IDAB, IDBillPrepare);
                    }
                }
                result = JsonCallBackType.Success;
                message.Key = "url";
                message.Value = RequestHelper.GetPath() + "Bill/List?type=exp";
                message.ControlName = "";
                return Json.Get(new { result, message });

            }
            catch (Exception e)
            {
                return Json.Get(new { result = JsonCallBackType.ErrorUnknow, message = e.Message });
            }
        }


        #region expense
        public string DeleteExpenseAll()
        {
            try
            {
                MessageJson message = new MessageJson();
                string result = "";
                long IDBillPrepare = RequestHelper.GetLong("id", 0);
                long IDAB = commonInformation.GetSessionIDAB();
                // Expense deletion has no consign variant: it always uses PaymentExp and the plain
                // DeleteBill overload.
                List<Bill> bills = billService.GetSettleBill(IDAB, BusinessType.PaymentExp, IDBillPrepare).ToList();
                if (bills != null && bills.Count > 0)
                {
                    List<string> result2 = new List<string>();
                    foreach (var bill in bills)
                    {
                        billService.DeleteBill(IDAB, bill.IDBill);
                    }
                }
                if (IDBillPrepare > 0)
                {
                    billService.DeleteBill(IDAB, IDBillPrepare);
                }
                result = JsonCallBackType.Success;
                message.Key = "url";
                // The expense redirect points to List.aspx with "Exp", unlike the other two
                // branches.
                message.Value = RequestHelper.GetPath() + "Bill/List.aspx?type=Exp";
                message.ControlName = "";
                return Json.Get(new { result, message });

            }
            catch (Exception e)
            {
                return Json.Get(new { result = JsonCallBackType.ErrorUnknow, message = e.Message });
            }
        }
        #endregion

        /// <summary>
        /// Returning false makes ASP.NET create a new handler per request, so the consign flag and
        /// resolved services never carry over between requests.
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
