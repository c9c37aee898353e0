/*
 * Saves a size bill from the entry list that earlier requests kept in session under
 * "TBillSizeEntry". It first checks that list and the bill number from the request, then writes
 * the header and entries inside a TransactionScope. An IDBill above zero edits an existing header
 * and replaces its old entries. Otherwise a new header is inserted, and a number derived from its
 * bill number is stored in the system profile under type "AlLocationSize". Afterwards each
 * inventory item of the account set with a positive txt_<FIDInv> request value takes that value as
 * its FIDSize, and the session list is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Unity;
using Zero.Core.Services;
using Zero.Core.Model;
using Resources;
using System.Data.Entity.Core.Objects;
using System.Transactions;

namespace QuadaVan.Ajax.DoBill
{
    /// <summary>
    /// SaveSizeBill 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SaveSizeBill : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            Entities entity = new Entities();
            ICommonInformation service = Helper.getContainer().Resolve<CommonInformation>();
            ISystemProfileService sysService = Helper.getContainer().Resolve<SystemProfileService>();

            long IDAB = service.GetSessionIDAB();
            string no = RequestHelper.GetString("NO", "");
            string Language = service.GetLanguage();
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Language);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Language);

            context.Response.ContentType = "text/plain";

            List<TBillSizeEntry> tbillLocationEntry = new List<TBillSizeEntry>();

            // session不等於Null時，將session資料存到TBillSizeEntry
            if (context.Session["TBillSizeEntry"] != null)
            {
                // The session value must be a List<TBillSizeEntry>, or this cast throws. With no
                // session value the list stays empty and the next check rejects the save.
                tbillLocationEntry = (List<TBillSizeEntry>)context.Session["TBillSizeEntry"];
            }

            // 當TBillSizeEntry筆數為0時，判斷為資料存檔失敗
            if (tbillLocationEntry.Count <= 0)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(InventoryText.MsgEmptyInventory, "")));

                // 當帳單編號為空則回傳存檔失敗
            }
            else if (no == "")
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(InventoryText.MsgEmptyNo, "")));

                // 帳單編號存檔動作判斷
            }
            else
            {
                TBillSize tbillEdit = null;

                // 取得TBillID
                long billID = RequestHelper.GetLong("IDBill", 0);

                // 若TBillID大於0，則判斷為已存檔之帳單編號
                if (billID > 0)
                {
                    // tbillEdit stays null if the ID matches no header of this account set, and
                    // the transaction then takes the insert branch instead.
                    tbillEdit = entity.TBillSize.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBillSize == billID);

                    // This bill is left out of the check so it may keep its own number. Only
                    // another bill in the same account set with this number blocks the save.
                    var billTmp = entity.TBillSize.FirstOrDefault(c => c.FIDAB == IDAB && c.FBillNo == no && c.FIDBillSize != billID);

                    // 判斷資料庫中該帳套是否已存有該帳單
                    if (billTmp != null)
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(InventoryText.MsgRepeatNo, "")));
                        return;
                    }
                }
                else
                {
                    var billTmp = entity.TBillSize.FirstOrDefault(c => c.FIDAB == IDAB && c.FBillNo == no);

                    // 判斷資料庫中該帳套是否已存有該帳單
                    if (billTmp != null)
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(InventoryText.MsgRepeatNo, "")));
                        return;
                    }
                }

                // 啟動Transaction機制，若中間有發生錯誤，則資料都不回傳
                using (TransactionScope transactionScope = new TransactionScope())
                {
                    // Writes count only once Complete runs at the end. An exception before that
                    // leaves the scope uncompleted, so the header, deletions and entries are
                    // rolled back.
                    try
                    {
                        if (tbillEdit != null)
                        {
                            tbillEdit.FIDAB = IDAB;
                            tbillEdit.FDate = RequestHelper.GetDateTime("Date", DateTime.Now.Date);
                            tbillEdit.FBillNo = no;

                            // 刪除帳單舊資料
                            var billOld = entity.TBillSizeEntry.Where(c => c.FIDAB == IDAB && c.FIDBillSize == billID);
                            // Old entries are deleted and saved before the session entries are
                            // added, so the edited bill ends up holding only the session's
                            // entries.
                            foreach (var item in billOld)
                            {
                                var delItem = item;
                                entity.DeleteObject(delItem);
                            }
                            entity.SaveChanges();
                        }
                        else
                        {
                            tbillEdit = new TBillSize();
                            tbillEdit.FIDAB = IDAB;
                            tbillEdit.FDate = RequestHelper.GetDateTime("Date", DateTime.Now.Date);
                            tbillEdit.FBillNo = no;

                            entity.AddToTBillSize(tbillEdit);
                            // SaveChanges runs before the entries are built, because they copy
                            // tbillEdit.FIDBillSize, which a new row gets only when it is
                            // inserted.
                            entity.SaveChanges();


                            // 儲存最後單號
                            SystemProfile theSystemProfile=null;
                            theSystemProfile = sysService.GetSystemProfile(tbillEdit.FIDAB, "AlLocationSize", BusinessItem.LastNo);

                            if (theSystemProfile == null)
                            {
                                theSystemProfile = new SystemProfile();
                            }

                            theSystemProfile.IDAB = tbillEdit.FIDAB;
                            theSystemProfile.Key = BusinessItem.LastNo;
                            // The stored value is derived from the number just saved. Edits of an
                            // existing bill do not update this profile.
                            theSystemProfile.Value = Common.GetNextNumber(tbillEdit.FBillNo);
                            theSystemProfile.SystemType = "AlLocationSize";
                            sysService.SaveSystemProfile(theSystemProfile);

                        }


                        // 將session中的資料存到TBillSizeEntry中
                        if (tbillLocationEntry.Count > 0)
                        {
                            foreach (var item in tbillLocationEntry)
                            {
                                var itemEdit = item;

                                // Each session item is copied into a new entity rather than added
                                // itself. It takes FIDAB from the item but the bill ID from the
                                // saved header.
                                TBillSizeEntry ninfo = new TBillSizeEntry();
                                ninfo.FIDAB = itemEdit.FIDAB;
                                ninfo.FIDBillSize = tbillEdit.FIDBillSize;
                                ninfo.FIDInv = itemEdit.FIDInv;
                                ninfo.FIDSize = itemEdit.FIDSize;
                                ninfo.FInOut = itemEdit.FInOut;
                                ninfo.FQty = itemEdit.FQty;

                                entity.AddToTBillSizeEntry(ninfo);
                            }
                            entity.SaveChanges();
                        }

                        var tinventorys = from c in entity.TInventory
                                          where c.FIDAB == IDAB
                                          select c;

                        if (tinventorys.Count() > 0)
                        {
                            foreach (var item in tinventorys)
                            {
                                // The request carries one field per inventory item, named txt_
                                // plus its FIDInv. For example txt_15=3 sets item 15's FIDSize to
                                // 3. A missing or non-positive value leaves the item unchanged.
                                long idlocation = RequestHelper.GetLong("txt_" + item.FIDInv, 0);

                                if (idlocation > 0)
                                {
                                    item.FIDSize = idlocation;
                                    entity.SaveChanges();
                                }
                            }
                        }

                        // Without this call every write above is rolled back when the scope ends.
                        transactionScope.Complete();
                    }

                    finally
                    {
                        if (transactionScope != null)
                            transactionScope.Dispose();
                    }
                }


                // 清除session
                context.Session["TBillSizeEntry"] = null;
                // Reached only if the transaction block did not throw. The session list was
                // cleared just above, so submitting again is rejected as empty.
                context.Response.Write(Json.Get(JsonHelper.GetSuccessJson("success")));

            }
        }

        public bool IsReusable
        {
            get
            {
                // False, so ASP.NET does not reuse this handler across requests.
                return false;
            }
        }
    }
}
