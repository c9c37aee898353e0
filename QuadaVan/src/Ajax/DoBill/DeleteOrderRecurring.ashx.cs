/*
 * Removes the orders generated from a recurring order and turns that source order back into a
 * one-off. It takes the order id from the request and the account-book id from the session. Inside
 * one transaction it deletes each generated order's account and inventory entry rows, then the
 * order itself, and finally clears the source order's recurring fields. Every path writes a JSON
 * result: on success a redirect URL to the bill list, and on an exception an unknown-error result
 * carrying the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// DeleteOrderRecurring 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteOrderRecurring : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            try
            {
                Entities entities = new Entities();
                CommonInformation information = Helper.getContainer().Resolve<CommonInformation>();
                MessageJson mjsRetObj = new MessageJson();

                string jsonCallbackType = "";

                // A missing id gives 0, so nothing is deleted but the success result and URL are
                // still returned.
                long billID = RequestHelper.GetLong("id", 0);
                // Every query filters on this value, so only rows belonging to the session's
                // account book are touched.
                long IDAB = information.GetSessionIDAB();

                if (billID > 0)
                {
                    // SaveChanges runs once per row, so this scope is what lets the whole cascade
                    // roll back together if any step throws before Complete.
                    using (TransactionScope transactionScope = new TransactionScope())
                    {
                        // Only generated copies (FIsRecurring 2) whose FIDRecurringBy points back
                        // at billID are selected.
                        foreach (var hEntry in (from c in entities.TOrder
                                                where c.FIDAB == IDAB
                                                           && c.FIDRecurringBy == billID
                                                           && c.FIsRecurring == 2
                                                select c))
                        {
                            // Entry rows linked by FIDOrder are deleted before their order is
                            // deleted.
                            foreach (TOrderEntryAccount orderEntryAccount in (from c in entities.TOrderEntryAccount
                                                                              where c.FIDAB == IDAB
                                                                                 && c.FIDOrder == hEntry.FIDOrder
                                                                              select c))
                            {
                                entities.DeleteObject(orderEntryAccount);
                                entities.SaveChanges();
                            }
                            foreach (TOrderEntryInv orderEntryInv in (from c in entities.TOrderEntryInv
                                                                      where c.FIDAB == IDAB
                                                                        && c.FIDOrder == hEntry.FIDOrder
                                                                      select c))
                            {
                                entities.DeleteObject(orderEntryInv);
                                entities.SaveChanges();
                            }


                            entities.DeleteObject(hEntry);
                            entities.SaveChanges();
                        }
                        // If the source order is not found, nothing is updated and no error is
                        // raised.
                        TOrder order = (from c in entities.TOrder
                                        where c.FIDAB == IDAB
                                           && c.FIDOrder == billID
                                        select c).FirstOrDefault();
                        if (order != null)
                        {
                            order.FIsRecurring = 0;
                            order.FRecurringDesc = "";
                            // Setting FEnd equal to FDate shrinks the recurrence range to the
                            // order's own date.
                            order.FEnd = order.FDate;
                            entities.SaveChanges();
                        }
                        transactionScope.Complete();
                    }
                }
                jsonCallbackType = JsonCallBackType.Success;
                mjsRetObj.Key = "url";
                mjsRetObj.Value = RequestHelper.GetPath() + "Bill/List.aspx?type=" + RequestHelper.GetString("type", "");

                mjsRetObj.ControlName = "";

                context.Response.Write(Json.Get(new AjaxResult<string, MessageJson>(jsonCallbackType, mjsRetObj)));
            }
            catch (Exception ex)
            {
                // The scope was never completed, so any deletions made before the exception are
                // rolled back.
                context.Response.Write(Json.Get(new AjaxResult<string, string>(JsonCallBackType.ErrorUnknow, ex.Message)));
            }

        }

        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
    }
}
