/*
 * Replaces the colour quantities for one inventory item in a list kept in session under
 * "TBillColorEntry". Every existing entry for the posted item is removed. Each posted form field
 * is then parsed as a colour id and a signed quantity and added back. The updated list is stored
 * in session again. Any exception ends the request with an error JSON carrying its message instead
 * of the success JSON.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SaveInoutQtyColor : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                context.Response.ContentType = "text/plain";

                Entities entities = new Entities();
                ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();

                long IDAB = commonInformation.GetSessionIDAB();
                // Both default to 0 when the request lacks them or they don't parse.
                long IDInv = RequestHelper.GetLong("IDInv", 0);
                long IDBill = RequestHelper.GetLong("IDBill", 0);

                List<TBillColorEntry> listInoutColor = new List<TBillColorEntry>();
                if (context.Session["TBillColorEntry"] != null)
                {
                    listInoutColor = (List<TBillColorEntry>)context.Session["TBillColorEntry"];
                }
                //remove current data
                for (int i = listInoutColor.Count - 1; i >= 0; i--)
                {
                    // The loop runs backwards so RemoveAt skips nothing, since removing index i
                    // shifts only items already checked. Entries are matched on the item alone,
                    // whatever their bill, so posting an item again replaces its colours instead
                    // of adding to them.
                    if (listInoutColor[i].FIDInv == IDInv)
                    {
                        listInoutColor.RemoveAt(i);
                    }
                }

                // Every form field counts as one colour entry. A post with no fields only clears
                // this item's entries.
                if (context.Request.Form.Count > 0)
                {
                    for (int i = 0; i < context.Request.Form.Count; i++)
                    {
                        // Each value is expected as "colourId,qty". For example, "12,-3" gives
                        // FIDColor 12, FQty 3 and FInOut -1, and "12,5" gives 5 and 1. A value
                        // with no comma, or with parts that are not numbers, throws and reaches
                        // the catch.
                        string[] ary = context.Request.Form[i].Split(',');
                        decimal qty = decimal.Parse(ary[1]);
                        short InOut = 1;
                        // Only a negative quantity marks an outgoing entry, so a quantity of zero
                        // is stored as incoming (1).
                        if (qty < 0)
                        {
                            InOut = -1;
                        }
                        listInoutColor.Add(new TBillColorEntry()
                        {
                            FIDAB = IDAB,
                            FIDBillColor = IDBill,
                            FIDInv = IDInv,
                            FIDColor =  long.Parse(ary[0]),
                            FQty = Math.Abs(qty),
                            FInOut = InOut
                        });
                    }
                }

                // Assigning back is needed when the session held no list, because a new list was
                // created above.
                context.Session["TBillColorEntry"] = listInoutColor;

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
