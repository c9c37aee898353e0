/*
 * Keeps a session-held list of per-category inventory quantities for one inventory item, replacing
 * whatever that item had before. Each form field carries one "category,quantity" pair, which is
 * split into a category id, an absolute quantity and an in/out sign. The updated list is written
 * back to session under "TBillCategoryEntry" and a JSON success or error reply is returned.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Web;
using System.Web.SessionState;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using System.Web.Services;
using Unity;


namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// SaveInoutQtyCategory 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SaveInoutQtyCategory : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                context.Response.ContentType = "text/plain";
                Entities entities = new Entities();
                ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
                long IDAB = commonInformation.GetSessionIDAB();

                long FIDInv = RequestHelper.GetLong("IDInv", 0);
                long IDBill = RequestHelper.GetLong("IDBill", 0);

                List<TBillCategoryEntry> saveList = new List<TBillCategoryEntry>();

                // With no list in session yet, the handler starts from an empty one, so the first
                // call simply adds entries.
                if (context.Session["TBillCategoryEntry"] != null)
                {
                    saveList = (List<TBillCategoryEntry>)context.Session["TBillCategoryEntry"];
                }
                // Iterating backwards keeps the remaining indexes valid while RemoveAt shifts
                // later items down.
                for (int i = saveList.Count - 1; i >= 0; i--)
                {
                    if (saveList[i].FIDInv == FIDInv)
                    {
                        saveList.RemoveAt(i);
                    }
                }
                if (context.Request.Form.Count > 0)
                {
                    for (int i = 0; i < context.Request.Form.Count; i++)
                    {
                        // Every form field is read by position, whatever its name; the value must
                        // be "id,qty", or indexing or parsing throws and the catch replies with an
                        // error.
                        string[] name = context.Request.Form[i].Split(',');
                        decimal qty = decimal.Parse(name[1]);
                        short InOut = 1;

                        // For example, "12,-3.5" gives FIDCategory 12, FQty 3.5 and FInOut -1. A
                        // zero quantity counts as in (1).
                        if (qty < 0)
                        {
                            InOut = -1;
                        }

                        saveList.Add(new TBillCategoryEntry { FIDAB = IDAB, FIDBillCategory = IDBill, FIDInv = FIDInv, FIDCategory = long.Parse(name[0]), FQty = Math.Abs(qty), FInOut = InOut });
                    }
                }

                // The list is stored back explicitly, so the entries are saved even when no list
                // was in session before.
                context.Session["TBillCategoryEntry"] = saveList;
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
