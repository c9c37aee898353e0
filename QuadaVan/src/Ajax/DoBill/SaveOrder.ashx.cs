using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// 保存报价单 / 采购订单 (type = so / po): 单头来自表单 (同 SaveBill), 分录与存货明细来自 Session (DoOrderAcct / DoOrderInv)
    /// </summary>
    public class SaveOrder : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            try
            {
                string type = RequestHelper.GetString("type", BusinessType.Quotation);
                context.Response.Write(type == BusinessType.PurchaseOrder ? Save(new PurchaseOrder(), type) : Save(new SalesOrder(), BusinessType.Quotation));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(ex.Message, "")));
            }
        }

        private string Save<T>(T order, string type) where T : Order
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            IBillService billService = Helper.getContainer().Resolve<BillService>();
            Bill head = new Bill { IDAB = commonInformation.GetSessionIDAB(), BillType = type };
            string error = SaveBill.ReadHead(head, commonInformation, () => billService.OrderIsExist(head.IDAB, type, head.NoBill)
                && (head.IDBill <= 0 || billService.GetOrderById(head.IDAB, head.IDBill).NoOrder != head.NoBill));
            order.AccountEntries = commonInformation.GetOrderAccountEntries(type);
            order.InventoryEntries = commonInformation.GetOrderInventoryEntries(type);
            if (error == null && !order.AccountEntries.Any())
            {
                error = Resources.InventoryText.MsgNoEntry;
            }
            if (error != null)
            {
                return Json.Get(JsonHelper.GetErrorJson(error, ""));
            }
            BillJson total = commonInformation.GetOrderTotal(type, head.Rate, head.TaxRate, 0);
            order.IDAB = head.IDAB;
            order.IDOrder = head.IDBill;
            order.NoOrder = head.NoBill;
            order.Date = head.Date;
            order.Cur = head.Cur;
            order.Rate = head.Rate;
            order.TaxRate = head.TaxRate;
            order.Amount = total.Total;
            order.CurAmount = total.CurTotal;
            order.TaxAmount = total.GSTTotal;
            order.Desc = head.Desc;
            order.CreditTerm = head.CreditTerm;
            order.IDBE = head.IDBE;
            order.IDEmp = head.IDEmp;
            order.IDProj = head.IDProj;
            order.BEOrderNO = head.BEOrderNO;
            order.UserNo = head.UserNo;
            order.IsRecurring = head.IsRecurring;
            order.Frequency = head.Frequency;
            order.RecurringDesc = head.RecurringDesc;
            order.Start = head.Start;
            order.End = head.End;
            MessageJson message;
            long id = billService.SaveOrder(order, out message);
            if (id > 0)
            {
                if (head.IDBill <= 0)
                {
                    SaveBill.SetNextNumber(head.IDAB, type, BusinessItem.LastNo, head.NoBill);
                }
                commonInformation.SetOrderAccountEntries(type, null);
                commonInformation.SetOrderInventoryEntries(type, null);
            }
            return Json.Get(new AjaxResult<string, MessageJson>(message.Key, message));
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
