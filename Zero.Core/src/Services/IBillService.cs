/*
 * Declares the service contract for bills, settlements and orders. The save methods are generic
 * over the incoming model type, return a long and report their outcome through an out MessageJson.
 * Several operations have an overload that adds a bool isConsign flag. The list queries take a
 * QueryKeyBillList and hand back an updated key through an out parameter together with the
 * results.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Repositories;
using Zero.Core.Validation;
using Zero.Core.Infrastructure;
using Zero.Core.Transform;

namespace Zero.Core.Services
{
    public interface IBillService
    {
        
        Bill GetBillById(long IDAB, long id);

        long SaveBill<T>(T model, out MessageJson message);

        long SaveBill<T>(T model, out MessageJson message,bool isConsign);

        /// <summary>
        /// The out newQuerykey is a separate QueryKeyBillList from the one passed in; the other
        /// list queries below follow the same in/out pattern.
        /// </summary>
        IList<Bill> GetBillList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        void DeleteBill(long IDAB, long id);

        void DeleteBill(long IDAB, long id, bool isConsign);

        Voucher GetVoucher(long IDAB, long id);

        IList<BillEntryInv> GetBillEntryInvReturnable(long IDAB,long id);

        IList<Bill> GetBillReturnable(QueryKeyBillSettlement key);

        long SaveSettle<T>(T model, out MessageJson message);

        long SaveSettle<T>(T entity, out MessageJson message, bool isConsign);

        long SaveOrder<T>(T model, out MessageJson message);

        IList<Bill> GetOrderList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        Order GetOrderById(long IDAB, long id);

        void DeleteOrder(long IDAB, long id);

        bool BillIsExist(long IDAB, string billType, string noBill);

        bool BillIsExist(long IDAB, string billType, string noBill,bool isConsign);

        bool OrderIsExist(long IDAB, string orderType, string noOrder);

        /// <summary>
        /// Returns the bill type as a string and also yields the IDBE through the out parameter, so
        /// one call gives both values.
        /// </summary>
        string GetBillTypeById(long IDAB, long id, out long IDBE);

        Bill GetInvoiceById(long IDAB, long id);

        Order GetOrderInvById(long IDAB, long id);

        IList<Bill> GetSettleBill(long IDAB, string type, long IDBill);

        IList<Bill> GetSettleBill(long IDAB, string type, long IDBill,bool isConsign);

        bool IsSettleRecurring(long IDAB, long IDBill);

        IList<Bill> GetRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IList<Order> GetOrderRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IList<Bill> GetBillListDN(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IList<Bill> GetBillListPL(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IList<Bill> GetBillLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IList<Bill> GetBillConLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IList<Bill> GetBillCategoryList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IList<Bill> GetBillColorList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        IList<Bill> GetBillSizeList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey);

        /// <summary>
        /// Unlike most members, this takes an invid rather than a bill or order id.
        /// </summary>
        bool CheckConIn(long IDAB, long invid);
    }
}
