using System.Linq;
using System.Transactions;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public partial class BillRepository : IBillRepository
    {
        public void DeleteBill(long IDAB, long id)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                entities.Connection.Open();
                foreach (TBillEntryAccount entry in entities.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDBill == id))
                {
                    entities.DeleteObject(entry);
                }
                foreach (TBillEntryInv entry in entities.TBillEntryInv.Where(c => c.FIDAB == IDAB && c.FIDBill == id))
                {
                    entities.DeleteObject(entry);
                }
                foreach (TBill tbill in entities.TBill.Where(c => c.FIDAB == IDAB && c.FIDBill == id))
                {
                    entities.DeleteObject(tbill);
                }
                entities.SaveChanges();
                scope.Complete();
            }
            entities.Connection.Close();
        }

        public void DeleteBill(long IDAB, long id, bool isConsign)
        {
            if (!isConsign)
            {
                DeleteBill(IDAB, id);
                return;
            }
            using (TransactionScope scope = new TransactionScope())
            {
                entities.Connection.Open();
                foreach (TConsignEntryAccount entry in entities.TConsignEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDBill == id))
                {
                    entities.DeleteObject(entry);
                }
                foreach (TConsignEntryInv entry in entities.TConsignEntryInv.Where(c => c.FIDAB == IDAB && c.FIDBill == id))
                {
                    entities.DeleteObject(entry);
                }
                foreach (TConsign tbill in entities.TConsign.Where(c => c.FIDAB == IDAB && c.FIDBill == id))
                {
                    entities.DeleteObject(tbill);
                }
                entities.SaveChanges();
                scope.Complete();
            }
            entities.Connection.Close();
        }

        public void DeleteOrder(long IDAB, long id)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                entities.Connection.Open();
                foreach (TOrderEntryAccount entry in entities.TOrderEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDOrder == id))
                {
                    entities.DeleteObject(entry);
                }
                foreach (TOrderEntryInv entry in entities.TOrderEntryInv.Where(c => c.FIDAB == IDAB && c.FIDOrder == id))
                {
                    entities.DeleteObject(entry);
                }
                foreach (TOrder order in entities.TOrder.Where(c => c.FIDAB == IDAB && c.FIDOrder == id))
                {
                    entities.DeleteObject(order);
                }
                entities.SaveChanges();
                scope.Complete();
            }
            entities.Connection.Close();
        }

        public bool BillIsExist(long IDAB, string billType, string noBill)
        {
            return entities.TBill.Any(c => c.FIDAB == IDAB && c.FBillType == billType && c.FNoBill == noBill);
        }

        public bool BillIsExist(long IDAB, string billType, string noBill, bool isConsign)
        {
            if (!isConsign)
            {
                return BillIsExist(IDAB, billType, noBill);
            }
            return entities.TConsign.Any(c => c.FIDAB == IDAB && c.FBillType == billType && c.FNoBill == noBill);
        }

        public bool OrderIsExist(long IDAB, string orderType, string noOrder)
        {
            return entities.TOrder.Any(c => c.FIDAB == IDAB && c.FOrderType == orderType && c.FNoOrder == noOrder);
        }

        //单据类型, 及其往来单位
        public string GetBillTypeById(long IDAB, long id, out long IDBE)
        {
            IDBE = 0;
            TBill tbill = entities.TBill.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDBill == id);
            if (tbill == null)
            {
                return "";
            }
            IDBE = tbill.FIDBE;
            return tbill.FBillType;
        }

        //单据中某性质、某方向的分录
        public BillEntryAccount GetEntryAccount(long IDAB, long IDBill, string nature, short dc)
        {
            return entities.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDBill == IDBill && c.FNoNature == nature && c.FDC == dc)
                .Select(c => new BillEntryAccount
                {
                    IDAB = c.FIDAB,
                    IDBill = c.FIDBill,
                    IDAcct = c.FIDAcct,
                    EntryID = c.FEntryID,
                    NoNature = c.FNoNature,
                    DC = c.FDC,
                    Amount = c.FAmount,
                    CurAmount = c.FCurAmount,
                    Desc = c.FDesc,
                    Date = c.FDate
                }).FirstOrDefault();
        }

        public long SaveSettle(Bill bill)
        {
            return SaveSettle(bill, false);
        }
    }
}
