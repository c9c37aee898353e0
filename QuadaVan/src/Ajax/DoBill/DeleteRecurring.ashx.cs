/*
 * Turns a recurring bill back into an ordinary one. It finds the bills generated from it
 * (FIDRecurringBy pointing at it and FIsRecurring 2), and for types Sal, Exp and Pur refuses if
 * any of them has a settlement. It then deletes each generated bill with its account and inventory
 * lines and clears the source bill's recurring fields, all inside one TransactionScope. The reply
 * is JSON with a success code and a list page URL, or an error code with a message.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using System.Transactions;
using System.Linq;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// 删除周期凭证
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteRecurring : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            Entities _e = new Entities();
            ICommonInformation sv = Helper.getContainer().Resolve<CommonInformation>();
            IBillService _service = Helper.getContainer().Resolve<BillService>();
            string lang = sv.GetLanguage();
            // The session language drives both cultures so the resource error messages come back
            // localised.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lang);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);
            try
            {
                MessageJson _json = new MessageJson();
                string _type = "";
                long IDAB, billID;
                // The bill is read from parameter id; a missing or non-positive value skips all
                // work yet still returns success.
                billID = RequestHelper.GetLong("id",0);
                IDAB = sv.GetSessionIDAB();

                string _conType = RequestHelper.GetString("type", "");
                string BusinessType = "";
                string msg = "";
                if (billID > 0)
                {
                    using (TransactionScope _scope = new TransactionScope())
                    {
                        /*
                         * 1. 检查周期结算记录是否存在结算记录。存在结算记录不能删除
                         * 2. 删除周期凭证分录
                         * 3. 更新凭证主表为非周期凭证
                         */

                        //1. 检查周期结算记录是否存在结算记录。存在结算记录不能删除
                        var _bill = _e.TBill.Where(c => c.FIDAB == IDAB && c.FIDRecurringBy == billID && c.FIsRecurring == 2);
                        // Only Sal, Exp and Pur get the settlement check, each with its own
                        // business type; Exp and Pur share the payment message. Other types go
                        // straight to deletion.
                        if (_conType == "Sal" || _conType == "Exp" || _conType == "Pur")
                        {
                            if (_conType == "Sal")
                            {
                                BusinessType = Zero.Core.Infrastructure.BusinessType.Receipt;
                                msg = Resources.InventoryText.MsgRecurringHasSettleReceipt;
                            }
                            else if (_conType == "Exp")
                            {
                                BusinessType = Zero.Core.Infrastructure.BusinessType.PaymentExp;
                                msg = Resources.InventoryText.MsgRecurringHasSettlePayment;
                            }
                            else if (_conType == "Pur")
                            {
                                BusinessType = Zero.Core.Infrastructure.BusinessType.Payment;
                                msg = Resources.InventoryText.MsgRecurringHasSettlePayment;
                            }

                            foreach (TBill item in _bill)
                            {
                                // A single generated bill with a settlement record of that
                                // business type blocks the whole delete.
                                var SettleBill = _service.GetSettleBill(IDAB, BusinessType, item.FIDBill).ToList();
                                if (SettleBill != null && SettleBill.Count > 0)
                                {
                                    // Returning here disposes the scope without Complete, so the
                                    // transaction is rolled back; nothing has been changed at that
                                    // point.
                                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(msg, "")));
                                    return;
                                }
                            }
                        }

                        // The same query is enumerated again here, so it reruns against the
                        // database rather than reusing the earlier results.
                        foreach (TBill item in _bill)
                        {
                            /*
                             * 2. 删除周期凭证借贷分录
                             * 3. 如果是销售发票或采购发票，还要删除商品明细分录
                             * 4. 删除周期凭证头
                             */

                            //2. 删除周期凭证借贷分录
                            var _TbillAccEntry = _e.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDBill == item.FIDBill);
                            // Each deletion is saved immediately, but the saves still commit only
                            // when the scope completes.
                            foreach (TBillEntryAccount itemAcc in _TbillAccEntry)
                            {
                                _e.DeleteObject(itemAcc);
                                _e.SaveChanges();
                            }

                            //3. 如果是销售发票或采购发票，还要删除商品明细分录
                            var _TBillInvEntry = _e.TBillEntryInv.Where(c => c.FIDAB == IDAB && c.FIDBill == item.FIDBill);
                            foreach (TBillEntryInv itemInv in _TBillInvEntry)
                            {
                                _e.DeleteObject(itemInv);
                                _e.SaveChanges();
                            }


                            //4. 删除周期凭证头
                            _e.DeleteObject(item);
                            _e.SaveChanges();

                        }


                        //5. 更新凭证主表为非周期凭证
                        var _BillNomal = _e.TBill.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBill == billID);
                        // The source bill stays in place; only its recurring markers are cleared,
                        // and FEnd is set to its own FDate, closing the recurrence at the original
                        // date.
                        if (_BillNomal != null)
                        {
                            _BillNomal.FIsRecurring = 0;
                            _BillNomal.FRecurringDesc = "";
                            _BillNomal.FEnd = _BillNomal.FDate;
                            _e.SaveChanges();
                        }

                        _scope.Complete();

                    }
                }



                _type = JsonCallBackType.Success;
                _json.Key = "url";
                // The URL is built from the application path and the same type parameter, so the
                // caller goes back to the list for that bill type.
                _json.Value = RequestHelper.GetPath() + "Bill/List.aspx?type=" + RequestHelper.GetString("type", "");
                _json.ControlName = "";
                context.Response.Write(Json.Get(new { code = _type, data = _json }));
            }
            catch (Exception E)
            {
                // Any exception inside the try is reported with the ErrorUnknow code and the raw
                // message. If it happened inside the scope, disposal undoes the deletions already
                // saved.
                context.Response.Write(Json.Get(new { code = JsonCallBackType.ErrorUnknow, data = E.Message }));
            }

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
