/*
 * Converts a stored consignment bill into a new purchase bill. It loads the consignment chosen by
 * consignId with its account and inventory entry rows, copies the header into a new bill, and then
 * copies each entry row under the new bill's id and number. The purchase number comes from the
 * account book's last-number setting for purchases when that setting is set, and the setting is
 * then advanced so the next purchase gets the following number. The outcome is written as a
 * MessageJson holding the bill number and new id. The database context is disposed in a finally
 * block, but exceptions are not caught here and leave the handler.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Threading;
using System.Globalization;
using Zero.Core.Infrastructure;
using System.Web.Services;
using Unity;

namespace QuadaVan.Ajax.DoBill
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ConsignToPur : IHttpHandler
    {
        /// <summary>
        /// Services are resolved afresh on each request and kept in fields; because IsReusable
        /// returns false, an instance is not shared between requests.
        /// </summary>
        Zero.Core.Services.IBillService billService;
        Zero.WebHelper.ICommonInformation commonInformation;
        Zero.Core.Services.ISystemProfileService systemProfileService;
        Zero.Core.Services.IAccountBookService accountBookService;
        HttpContext con;
    
        public void ProcessRequest(HttpContext context)
        {
            commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<Zero.WebHelper.CommonInformation>();
            billService = Zero.WebHelper.Helper.getContainer().Resolve<Zero.Core.Services.BillService>();
            systemProfileService = Zero.WebHelper.Helper.getContainer().Resolve<Zero.Core.Services.SystemProfileService>();
            accountBookService = Zero.WebHelper.Helper.getContainer().Resolve<Zero.Core.Services.AccountBookService>();
            // The culture is set from the user's language, so resource text and culture-dependent
            // formatting follow that setting.
            string culture = commonInformation.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            context.Response.ContentType = "text/plain";
            con = context;
            // A missing consignId becomes -1. The lines below read tConsign without a null check,
            // so the request needs an id that matches a stored consignment.
            var consigId = Zero.WebHelper.RequestHelper.GetLong("consignId", -1);
            Zero.DatabaseProvider.Entities DBContext = new Zero.DatabaseProvider.Entities();
            try
            {
                var tConsign = new Zero.DatabaseProvider.TConsign();
                tConsign = DBContext.TConsign.Where(c => c.FIDBill == consigId).FirstOrDefault();
                // Rows are matched on the consignment's FIDBill; an empty list just copies no
                // entries.
                var cur = DBContext.TConsignEntryAccount.Where(c => c.FIDBill == tConsign.FIDBill).ToList();
                var e = DBContext.TConsignEntryInv.Where(c => c.FIDBill == tConsign.FIDBill).ToList();
                Zero.Core.Model.SystemProfile systemProfile = null;
                // Reads the purchase last-number setting for the consignment's account book; its
                // Value becomes the new bill number when it is not empty.
                systemProfile = systemProfileService.GetSystemProfile(tConsign.FIDAB, "pur", BusinessItem.LastNo);
                // Fallback number: for example, consignment C-0005 gives C-0005-consignment when
                // no purchase number is set.
                var FNoBill = tConsign.FNoBill + "-consignment";
                if (!String.IsNullOrEmpty(systemProfile.Value))
                {
                    FNoBill = systemProfile.Value;
                }
                // Header fields are copied one to one, so the new bill's type, amounts, payment
                // state and recurring settings match the consignment.
                var tBill = new Zero.DatabaseProvider.TBill();
                tBill.FIDAB = tConsign.FIDAB;
                tBill.FNoBill = FNoBill;
                tBill.FIDBE = tConsign.FIDBE;
                tBill.FDate = tConsign.FDate;
                tBill.FAmount = tConsign.FAmount;
                tBill.FCurAmount = tConsign.FCurAmount;
                tBill.FDesc = tConsign.FDesc;
                tBill.FIDEmp = tConsign.FIDEmp;
                tBill.FIDProj = tConsign.FIDProj;
                tBill.FCur = tConsign.FCur;
                tBill.FRate = tConsign.FRate;
                tBill.FBillType = tConsign.FBillType;
                tBill.FPayStatus = tConsign.FPayStatus;
                tBill.FPayAmount = tConsign.FPayAmount;
                tBill.FSettleAmount = tConsign.FSettleAmount;
                tBill.FTaxRate = tConsign.FTaxRate;
                tBill.FTaxAmount = tConsign.FTaxAmount;
                tBill.FDisAmount = tConsign.FDisAmount;
                tBill.FCreditTerm = tConsign.FCreditTerm;
                tBill.FUserNo = tConsign.FUserNo;
                tBill.FIsBalance = tConsign.FIsBalance;
                tBill.FIsRecurring = tConsign.FIsRecurring;
                tBill.FRecurringDesc = tConsign.FRecurringDesc;
                tBill.FFrequency = tConsign.FFrequency;
                tBill.FStart = tConsign.FStart;
                tBill.FEnd = tConsign.FEnd;
                tBill.FOrderNO = tConsign.FOrderNO;
                tBill.FBEOrderNO = tConsign.FBEOrderNO;
                tBill.FDeliveryNO = tConsign.FDeliveryNO;
                tBill.FPackingListNO = tConsign.FPackingListNO;
                tBill.FIDAcctBalance = tConsign.FIDAcctBalance;
                DBContext.AddToTBill(tBill);
                // result counts only the rows written by this first save. It alone decides the
                // Success or Error key at the end; later saves are not counted.
                Int32 result = DBContext.SaveChanges();
                // FIDBill is read after the save, so the key assigned on insert is available to
                // tag the entry rows.
                Int64 FIDBill = tBill.FIDBill;
                foreach (var item in cur)
                {
                    // Each account entry is copied with the new bill id and number and keeps its
                    // own entry id, entry type, settlement and voucher fields. Each row is saved
                    // on its own, so a failure partway through leaves the bill and the earlier
                    // rows already stored.
                    var tBillEntryAccount = new Zero.DatabaseProvider.TBillEntryAccount();
                    tBillEntryAccount.FIDAB = tBill.FIDAB;
                    tBillEntryAccount.FIDBill = FIDBill;
                    tBillEntryAccount.FBillType = item.FBillType;
                    tBillEntryAccount.FNoBill = FNoBill;
                    tBillEntryAccount.FNoNature = item.FNoNature;
                    tBillEntryAccount.FIDAcct = item.FIDAcct;
                    tBillEntryAccount.FDate = item.FDate;
                    tBillEntryAccount.FDesc = item.FDesc;
                    tBillEntryAccount.FAmount = item.FAmount;
                    tBillEntryAccount.FCur = item.FCur;
                    tBillEntryAccount.FRate = item.FRate;
                    tBillEntryAccount.FCurAmount = item.FCurAmount;
                    tBillEntryAccount.FDC = item.FDC;
                    tBillEntryAccount.FEntryType = item.FEntryType;
                    tBillEntryAccount.FRefNo = item.FRefNo;
                    tBillEntryAccount.FEntryID = item.FEntryID;
                    tBillEntryAccount.FSettleType = item.FSettleType;
                    tBillEntryAccount.FIsBalance = item.FIsBalance;
                    tBillEntryAccount.FIDSettle = item.FIDSettle;
                    tBillEntryAccount.FDiscount = item.FDiscount;
                    tBillEntryAccount.FDisAmount = item.FDisAmount;
                    tBillEntryAccount.FVoucherNo = item.FVoucherNo;
                    DBContext.AddToTBillEntryAccount(tBillEntryAccount);
                    DBContext.SaveChanges();

                }
                foreach (var item in e)
                {
                    // Inventory entries are copied the same way, including costing, return,
                    // supplier, location and consignment-flag fields, and are also saved one at a
                    // time.
                    var TBillEntryInv = new Zero.DatabaseProvider.TBillEntryInv();
                    TBillEntryInv.FIDAB = tBill.FIDAB;
                    TBillEntryInv.FIDBill = FIDBill;
                    TBillEntryInv.FBillType = item.FBillType;
                    TBillEntryInv.FNoBill = FNoBill;
                    TBillEntryInv.FAccountEntryID = item.FAccountEntryID;
                    TBillEntryInv.FIDInv = item.FIDInv;
                    TBillEntryInv.FDate = item.FDate;
                    TBillEntryInv.FDesc = item.FDesc;
                    TBillEntryInv.FPrice = item.FPrice;
                    TBillEntryInv.FQty = item.FQty;
                    TBillEntryInv.FAmount = item.FAmount;
                    TBillEntryInv.FCurAmount = item.FCurAmount;
                    TBillEntryInv.FTaxRate = item.FTaxRate;
                    TBillEntryInv.FTax = item.FTax;
                    TBillEntryInv.FDiscount = item.FDiscount;
                    TBillEntryInv.FDisAmount = item.FDisAmount;
                    TBillEntryInv.FRefNo = item.FRefNo;
                    TBillEntryInv.FInout = item.FInout;
                    TBillEntryInv.FLocation = item.FLocation;
                    TBillEntryInv.FUnitCost = item.FUnitCost;
                    TBillEntryInv.FCost = item.FCost;
                    TBillEntryInv.FEntryID = item.FEntryID;
                    TBillEntryInv.FSettleType = item.FSettleType;
                    TBillEntryInv.FReturnTax = item.FReturnTax;
                    TBillEntryInv.FReturnQty = item.FReturnQty;
                    TBillEntryInv.FReturnAmount = item.FReturnAmount;
                    TBillEntryInv.FReturnCurAmount = item.FReturnCurAmount;
                    TBillEntryInv.FRate = item.FRate;
                    TBillEntryInv.FReturnEntryID = item.FReturnEntryID;
                    TBillEntryInv.FReturnBillID = item.FReturnBillID;
                    TBillEntryInv.FIsBalance = item.FIsBalance;
                    TBillEntryInv.FCur = item.FCur;
                    TBillEntryInv.FUnitCostFIFO = item.FUnitCostFIFO;
                    TBillEntryInv.FCostFIFO = item.FCostFIFO;
                    TBillEntryInv.FUnitCostLIFO = item.FUnitCostLIFO;
                    TBillEntryInv.FCostLIFO = item.FCostLIFO;
                    TBillEntryInv.FIDSupplier = item.FIDSupplier;
                    TBillEntryInv.FIDLocation = item.FIDLocation;
                    TBillEntryInv.FIsConsignment = item.FIsConsignment;
                    TBillEntryInv.FIDOrderEntryInv = item.FIDOrderEntryInv;


                    DBContext.AddToTBillEntryInv(TBillEntryInv);
                    DBContext.SaveChanges();
                    
                }
                // The setting is advanced only after all rows are saved, and only when it supplied
                // the number, so the fallback path leaves it unchanged.
                if (!String.IsNullOrEmpty(systemProfile.Value))
                {
                    systemProfile.Value = Common.GetNextNumber(systemProfile.Value);
                    systemProfileService.SaveSystemProfile(systemProfile);
                }
                var messageJson = new MessageJson();
                messageJson.Key = JsonCallBackType.Success;
                messageJson.Value = FNoBill;
                messageJson.returnId = FIDBill.ToString();
                // If the first save wrote no rows, the key becomes Error, but the number and id
                // are still sent.
                if (result <= 0)
                {
                    messageJson.Key = JsonCallBackType.Error;
                }
                context.Response.Write(Zero.WebHelper.Json.Get(messageJson));
            }
            finally
            {
                // Disposal runs on success and on exception alike, releasing the context.
                DBContext.Dispose();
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
