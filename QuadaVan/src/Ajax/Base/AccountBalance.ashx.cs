/*
 * Serves one page of account balances as JSON for a grid. It selects the session book's accounts,
 * minus five excluded natures, and left-joins each one to a balance voucher entry. It then writes
 * each account's number and name, its amount and its account id as one row. Paging comes from the
 * page and rows request values, which default to 1 and 10.
 */
using System.Collections.Generic;

using Zero.WebHelper;
using Zero.DatabaseProvider;
using System.Web.SessionState;
using System.Linq;
using System.Collections;
using System;
using System.Web.Services;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class AccountBalance : System.Web.IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(System.Web.HttpContext context)
        {
            Entities ets = new Entities();
            ICommonInformation ei = (ICommonInformation)Helper.getContainer().Resolve(typeof(CommonInformation));
            context.Response.ContentType = "text/plain";
            List<JsonRow> lir = new List<JsonRow>();
            var idab = ei.GetSessionIDAB();
            int page = RequestHelper.GetInt("page", 1);
            int rows = RequestHelper.GetInt("rows", 10);
            // The count taken here, before the join, sets both the record count and the page total
            // in the response.
            var query = ets.TAccount.Where(c => c.FIDAB == idab &&
                c.FNONature != AccountNature.RetainedEarnings
                && c.FNONature != AccountNature.AccountsPayable &&
                c.FNONature != AccountNature.AccountsReceivable
                && c.FNONature != AccountNature.Inventory &&
                c.FNONature != AccountNature.AccruedExpenses).OrderBy(c => c.FNO);
            var recordCount = query.Count();

            // Only this book's voucher entries with FIsBalance equal to 1 supply amounts.
            var query2 = ets.TBillEntryAccount.Where(c => c.FIDAB == idab &&
                c.FBillType == BusinessType.Voucher && c.FIsBalance == 1);


            // The group join acts as a left outer join on book and account id, and FirstOrDefault
            // keeps one entry per account, or null when none matches.
            var query3 = from a in query
                         join b in query2
                             on new { k1 = a.FIDAB, k2 = a.FIDAcct } equals new { k1 = b.FIDAB, k2 = b.FIDAcct }
                           into c
                             select new { dbBE=a,dbBill = c.FirstOrDefault() };

            // For page 3 with 10 rows, this skips 20 accounts and returns the next 10.
            var list = query3.OrderBy(c => c.dbBE.FNO).Skip((page - 1) * rows).Take(rows);
            ArrayList ar= new ArrayList();
            int intCount = 0;
            decimal d1 = 0;
            foreach (var c in list)
            {
                d1 = 0;
                    ar = new ArrayList();
                    ar.Add("");
                    ar.Add(c.dbBE.FNO + " " + c.dbBE.FName);
                    // An account with no matching entry reports an amount of 0.
                    if (c.dbBill!=null) 
                    {
                        d1 = c.dbBill.FAmount;
                    }
                    ar.Add(d1);
                    ar.Add(c.dbBE.FIDAcct);
                    // Row ids restart at 1 on every page, so they give the position within the
                    // page and are not account ids.
                    lir.Add(new JsonRow() { id = (intCount + 1).ToString(), cell = ar });
                    intCount++;
               
            }
            context.Response.Write(Json.Get(new
            {
                page = page,
                total = (int)Math.Ceiling((double)recordCount / (double)rows),
                records = recordCount,
                rows = lir,
                userdata = new
                {
                    amount = 100,
                }
            }));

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
