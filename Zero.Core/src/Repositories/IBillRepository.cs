/*
 * Declares data access for bills, orders, vouchers, settlements, returns and recurring records,
 * each call scoped by an IDAB value passed first or carried in the query key. Many operations come
 * in pairs where the second overload adds an isConsign flag, so callers pick the consignment form
 * explicitly. List queries take a QueryKeyBillList and give back a second key through an out
 * parameter, along with an IQueryable the caller can still filter or sort before it runs.
 */
using System.Linq;
using Zero.Core.Model;
using System.Transactions;
using System.Data.SqlClient;

namespace Zero.Core.Repositories
{
    public interface IBillRepository
    {
        Bill GetBillById(long IDAB, long id);

        long SaveBill(Bill bill);

        /// <summary>
        /// Adds isConsign; the same pairing exists for DeleteBill, SaveSettle, BillIsExist,
        /// GetSettleBill and SaveBillRecurring.
        /// </summary>
        long SaveBill(Bill bill,bool isConsign);

        void EditBill(Bill bill);

        void DeleteBill(long IDAB, long id);

        void DeleteBill(long IDAB, long id, bool isConsign);

        /// <summary>
        /// The order, recurring, DN, PL, location, category, size and color list methods share this
        /// key-in, key-out shape.
        /// </summary>
        IQueryable<Bill> GetBillList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        Voucher GetVoucherById(long IDAB, long id);

        IQueryable<BillEntryInv> GetBillEntryInvReturnable(long IDAB, long id);

        IQueryable<Bill> GetBillReturnable(QueryKeyBillSettlement key);

        /// <summary>
        /// Picks one entry account of a bill by its nature string and a short dc value.
        /// </summary>
        BillEntryAccount GetEntryAccount(long IDAB, long IDBill, string nature, short dc);

        long SaveSettle(Bill bill);

        long SaveSettle(Bill bill, bool isConsign);

        long SaveOrder(Order order);

        IQueryable<Bill> GetOrderList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        Order GetOrderById(long IDAB, long id);

        void DeleteOrder(long IDAB, long id);

        /// <summary>
        /// Existence is checked by bill type plus bill number within one IDAB.
        /// </summary>
        bool BillIsExist(long IDAB,string billType,string noBill);

        bool BillIsExist(long IDAB, string billType, string noBill,bool isConsign);

        bool OrderIsExist(long IDAB, string orderType, string noOrder);

        /// <summary>
        /// One call gives both the bill type string and IDBE through the out parameter.
        /// </summary>
        string GetBillTypeById(long IDAB,long id, out long IDBE);

        Bill GetInvoiceById(long IDAB, long id);

        Order GetOrderInvById(long IDAB, long id);

        IQueryable<Bill> GetSettleBill(long IDAB,string type,long IDBill);

        IQueryable<Bill> GetSettleBill(long IDAB, string type, long IDBill,bool isConsign);

        long SaveBillRecurring(Bill bill);

        long SaveBillRecurring(Bill bill, bool isConsign);

        long SaveOrderRecurring(Order order);

        bool IsSettleRecurring(long IDAB, long IDBill);

        IQueryable<Bill> GetRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IQueryable<Order> GetOrderRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IQueryable<Bill> GetBillListDN(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IQueryable<Bill> GetBillListPL(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IQueryable<Bill> GetBillLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IQueryable<Bill> GetBillConLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IQueryable<Bill> GetBillCategoryList( QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IQueryable<Bill> GetBillSizeList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IQueryable<Bill> GetBillColorList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        bool CheckConIn(long IDAB, long invid);

    }
}
