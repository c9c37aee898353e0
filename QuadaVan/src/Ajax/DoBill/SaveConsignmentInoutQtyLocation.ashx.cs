/*
 * Replaces, in the session-held list of location quantity entries, the rows for one inventory item
 * and consignment flag with rows built from the posted form, then answers with success or error
 * JSON. Each posted form value is read as a location id and a signed quantity separated by a
 * comma. The sign becomes the in/out direction and the magnitude becomes the stored quantity. The
 * list stays in session under one key, so later requests in the same session see the entries kept
 * for other items.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Unity;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// Summary description for SaveConsignmentInoutQtyLocation
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SaveConsignmentInoutQtyLocation : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                context.Response.ContentType = "text/plain";
                Entities Context = new Entities();
                ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
                long IDAB = commonInformation.GetSessionIDAB();
                long IDInv = RequestHelper.GetLong("IDInv", 0);
                long IDBill = RequestHelper.GetLong("IDBill", 0);
                short IsCon = RequestHelper.GetShort("IsCon", 0);
                List<TConsignLocationEntry> Entries = new List<TConsignLocationEntry>();
                // With no list in session yet, the empty list created above is the one filled and
                // then stored.
                if (context.Session["TBillLocationEntry"] != null)
                {
                    Entries =
                        (List<TConsignLocationEntry>)context.Session["TBillLocationEntry"];
                }
                //先删除数据，再添加。
                for (int i = Entries.Count - 1; i >= 0; i--)
                {
                    // The loop runs from the end so RemoveAt does not shift entries still to be
                    // checked; only rows matching both the item and the consignment flag are
                    // dropped.
                    if (Entries[i].FIDInv == IDInv && Entries[i].FIsConsignment == IsCon)
                    {
                        Entries.RemoveAt(i);
                    }
                }
                if (context.Request.Form.Count > 0)
                {
                    for (int i = 0; i < context.Request.Form.Count; i++)
                    {
                        // Example: a value of "12,-3.5" gives location 12, quantity 3.5 and
                        // direction -1; a value without a comma or with non-numeric parts throws
                        // and ends in the error reply below.
                        string[] str = context.Request.Form[i].Split(new char[] { ',' });
                        decimal Qty = decimal.Parse(str[1]);
                        short inout = 1;
                        // A quantity of zero keeps direction 1.
                        if (Qty < 0) { inout = -1; }
                        Entries.Add(new TConsignLocationEntry()
                        {
                            FIDAB = IDAB,
                            FIDBillLocation = IDBill,
                            FIDInv = IDInv,
                            FIDLocation = long.Parse(str[0]),
                            FQty = Math.Abs(Qty),
                            FInOut = inout,
                            FIsConsignment=IsCon
                        });
                    }
                }
                // Written back so the session holds the list even when none existed before this
                // request.
                context.Session["TBillLocationEntry"] = Entries;

                context.Response.Write(
                                    Json.Get(JsonHelper.GetSuccessJson("success"))
                                      );
            }
            catch (Exception ex)
            {
                // Any exception, including parse failures from the posted values, is returned as
                // error JSON carrying its message instead of an HTTP error.
                context.Response.Write(
                                 Json.Get(JsonHelper.GetErrorJson(ex.Message, ""))
                               );
            }
    

        }

        /// <summary>
        /// False, so the runtime does not reuse one handler instance across requests.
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
