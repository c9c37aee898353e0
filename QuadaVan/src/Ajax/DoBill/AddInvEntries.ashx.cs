using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// 单据存货明细的新增与修改 (同一 entryID 即修改), 挂在分录 entryIDAcct 下; 同 DoOrderInv 之于订单
    /// </summary>
    public class AddInvEntries : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            try
            {
                string type = RequestHelper.GetString("type", BusinessType.Invoice);
                List<BillEntryInv> invEntries = commonInformation.GetInventoryEntries(type);
                BillEntryInv entry = new BillEntryInv();
                entry.EntryID = RequestHelper.GetLong("entryID", 0);
                if (entry.EntryID > 0)
                {
                    invEntries.RemoveAll(c => c.EntryID == entry.EntryID);
                }
                else
                {
                    entry.EntryID = invEntries.Select(c => c.EntryID).DefaultIfEmpty().Max() + 1;
                }
                entry.AccountEntryID = RequestHelper.GetLong("entryIDAcct", 0);
                entry.IDInv = RequestHelper.GetLong("idInv", 0);
                entry.Desc = RequestHelper.GetString("Desc", "");
                entry.RefNo = RequestHelper.GetString("OrderNo", "");
                entry.SettleType = RequestHelper.GetString("OrderType", "");
                entry.IDOrderEntryInv = RequestHelper.GetLong("IDOrderEntryInv", 0);
                entry.Location = RequestHelper.GetString("location", "");
                entry.IDLocation = RequestHelper.GetLong("idLocation", 0);
                entry.IDSupplier = RequestHelper.GetLong("idSupplier", 0);
                entry.IsConsignment = RequestHelper.GetInt("consign", 0);
                entry.Qty = RequestHelper.GetDecimal("qty", 0);
                entry.DisAmount = RequestHelper.GetDecimal("unit", 0);
                entry.Discount = RequestHelper.GetDecimal("discount", 0);
                entry.Price = entry.DisAmount - Math.Round(entry.DisAmount * entry.Discount / 100, 2);
                entry.Amount = Math.Round(entry.Price * entry.Qty, 2);
                invEntries.Add(entry);
                commonInformation.SetInventoryEntries(type, invEntries);
                BillJson total = commonInformation.GetBillTotal("type", "rate", "gst", entry.AccountEntryID);
                context.Response.Write(Json.Get(new AjaxResult<string, BillJson>(JsonCallBackType.Success, total)));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(new AjaxResult<string, MessageJson>(JsonCallBackType.Error, new MessageJson { ControlName = "", Key = "", Value = ex.Message })));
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
