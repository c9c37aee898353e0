/*
 * Computes an account's running balance for the session's account book by summing its bill entry
 * lines dated before a requested day, and writes the figure as plain text for an AJAX caller.
 */
using System;
using System.Web.Services;
using System.Linq;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Zero.Core.Model;
using Zero.Core.Services;
using System.Transactions;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 得到科目余额
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetAccountBalance : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            Entities _e = new Entities();
            ICommonInformation sv = Helper.getContainer().Resolve<CommonInformation>();
            context.Response.ContentType = "text/plain";
            long IDAB, IDAcct;
            decimal Blance;
            IDAB = sv.GetSessionIDAB();
            // Entries must be strictly earlier than this date, so the result is the balance at the
            // start of that day; the date defaults to today when the parameter is missing.
            DateTime date = RequestHelper.GetDateTime("date", DateTime.Now.Date);
            IDAcct = RequestHelper.GetLong("IDAcct", 0);
            var _TBillEntryAccount = _e.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FDate < date && c.FIDAcct == IDAcct);
            // The Count query runs first, so the Sum query only runs when matching rows exist;
            // otherwise the literal 0.00 is written.
            if (_TBillEntryAccount.Count() > 0)
            {
                // Each amount is signed by multiplying it by FDC; for example, amounts 100 and 40
                // with FDC values 1 and -1 give 60.
                Blance = _TBillEntryAccount.Sum(c => c.FCurAmount * (decimal)c.FDC);
                context.Response.Write(Blance);
            }
            else
            {
                context.Response.Write("0.00");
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
