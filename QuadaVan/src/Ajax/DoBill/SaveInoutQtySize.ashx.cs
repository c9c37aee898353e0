using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// One stock item's quantities by size (form values "idSize,qty") into Session TBillSizeEntry, for SaveSizeBill
    /// </summary>
    public class SaveInoutQtySize : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            try
            {
                long IDAB = AllocationBill.Start(context);
                long IDInv = RequestHelper.GetLong("IDInv", 0);
                long IDBill = RequestHelper.GetLong("IDBill", 0);
                var entries = context.Session["TBillSizeEntry"] as List<TBillSizeEntry> ?? new List<TBillSizeEntry>();
                entries.RemoveAll(c => c.FIDInv == IDInv);
                for (int i = 0; i < context.Request.Form.Count; i++)
                {
                    string[] ary = context.Request.Form[i].Split(',');
                    decimal qty = decimal.Parse(ary[1]);
                    entries.Add(new TBillSizeEntry { FIDAB = IDAB, FIDBillSize = IDBill, FIDInv = IDInv, FIDSize = long.Parse(ary[0]), FQty = Math.Abs(qty), FInOut = (short)(qty < 0 ? -1 : 1) });
                }
                context.Session["TBillSizeEntry"] = entries;
                context.Response.Write(Json.Get(JsonHelper.GetSuccessJson("success")));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(ex.Message, "")));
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
