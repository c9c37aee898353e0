/*
 * Appends one account entry, built from request parameters, to the entry list that the
 * common-information service keeps for a business type, then writes the recalculated bill total as
 * a JSON success result. The list is read, extended and stored back, so each call adds to entries
 * from earlier calls for the same type instead of replacing them. Any exception is caught and
 * returned as an error result that carries its message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using System.Web.Services;
using Unity;
namespace QuadaVan.Ajax.DoBill
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class AddAcctEntries : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
      
            HttpResponse myresponse = context.Response;
            Zero.WebHelper.ICommonInformation commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();   
            try
            {
      
                var model = new Zero.Core.Model.BillEntryAccount();
                // The type defaults to the invoice business type and selects which stored entry
                // list is read and written.
                var type = Zero.WebHelper.RequestHelper.GetString("type", BusinessType.Invoice);
                var accountEntry = commonInformation.GetAccountEntries(type);
                var result = new MessageJson { ControlName = "", Key = "", Value = "Success" };
            
                model.EntryID = Zero.WebHelper.RequestHelper.GetLong("EntryID", 0);
                // Numeric parameters that are absent fall back to zero, and a missing entry type
                // falls back to the common entry type.
                model.EntryType = Zero.WebHelper.RequestHelper.GetShort("entryType", EntryType.Common);
                model.IDAcct = Zero.WebHelper.RequestHelper.GetLong("IDAccount", 0);
                model.Desc = Zero.WebHelper.RequestHelper.GetString("Desc", "");
                model.Amount = Zero.WebHelper.RequestHelper.GetDecimal("Amount", 0);
                model.RefNo = Zero.WebHelper.RequestHelper.GetString("OrderNo", "");
                model.SettleType = Zero.WebHelper.RequestHelper.GetString("OrderType", "");
                model.NoNature = Zero.WebHelper.RequestHelper.GetString("NoNature", ""); 
                accountEntry.Add(model);
                // The extended list is written back before the total is requested, so the total is
                // computed after the new entry is stored.
                commonInformation.SetAccountEntries(type, accountEntry);
                var total = commonInformation.GetBillTotal("type", "rate", "gst", model.EntryID);
                myresponse.Write(Zero.WebHelper.Json.Get(new Zero.WebHelper.AjaxResult<string, Zero.Core.Model.BillJson>(JsonCallBackType.Success, total)));
            }
            catch (Exception ex)
            {
                // Errors carry a MessageJson payload instead of a bill total, so a caller has to
                // check the callback type before reading the data.
                context.Response.Write(Zero.WebHelper.Json.Get(new Zero.WebHelper.AjaxResult<string, Zero.Core.Infrastructure.MessageJson>(JsonCallBackType.Error, new MessageJson() { ControlName = "", Key = "", Value = ex.Message })));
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
