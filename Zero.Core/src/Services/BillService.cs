using System.Collections.Generic;
using System.Linq;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Repositories;
using Zero.Core.Transform;
using Zero.Core.Validation;

namespace Zero.Core.Services
{
    public class BillService : IBillService
    {
        private readonly IBillRepository repository;

        private readonly IUnityContainer container;

        private readonly IValidationService validationService;

        public BillService(IBillRepository repository, IUnityContainer container, IValidationService validationService)
        {
            this.repository = repository;
            this.container = container;
            this.validationService = validationService;
        }

        public Bill GetBillById(long IDAB, long id)
        {
            return repository.GetBillById(IDAB, id);
        }

        public IList<Bill> GetBillList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetBillList(querykey, out newQuerykey).ToList();
        }

        public void DeleteBill(long IDAB, long id)
        {
            repository.DeleteBill(IDAB, id);
        }

        public void DeleteBill(long IDAB, long id, bool isConsign)
        {
            repository.DeleteBill(IDAB, id, isConsign);
        }

        public Voucher GetVoucher(long IDAB, long id)
        {
            return repository.GetVoucherById(IDAB, id);
        }

        public IList<BillEntryInv> GetBillEntryInvReturnable(long IDAB,long id)
        {
            return repository.GetBillEntryInvReturnable(IDAB, id).ToList();
        }

        public IList<Bill> GetBillReturnable(QueryKeyBillSettlement key)
        {
            return repository.GetBillReturnable(key).ToList();
        }

        public IList<Bill> GetOrderList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetOrderList(querykey, out newQuerykey).ToList();
        }

        public Order GetOrderById(long IDAB, long id)
        {
            return repository.GetOrderById(IDAB, id);
        }

        public void DeleteOrder(long IDAB, long id)
        {
            repository.DeleteOrder(IDAB, id);
        }

        public bool BillIsExist(long IDAB, string billType, string noBill)
        {
            return repository.BillIsExist(IDAB, billType, noBill);
        }

        public bool BillIsExist(long IDAB, string billType, string noBill,bool isConsign)
        {
            return repository.BillIsExist(IDAB, billType, noBill, isConsign);
        }

        public bool OrderIsExist(long IDAB, string orderType, string noOrder)
        {
            return repository.OrderIsExist(IDAB, orderType, noOrder);
        }

        public string GetBillTypeById(long IDAB, long id, out long IDBE)
        {
            return repository.GetBillTypeById(IDAB, id, out IDBE);
        }

        public Bill GetInvoiceById(long IDAB, long id)
        {
            return repository.GetInvoiceById(IDAB, id);
        }

        public Order GetOrderInvById(long IDAB, long id)
        {
            return repository.GetOrderInvById(IDAB, id);
        }

        public IList<Bill> GetSettleBill(long IDAB, string type, long IDBill)
        {
            return repository.GetSettleBill(IDAB, type, IDBill).ToList();
        }

        public IList<Bill> GetSettleBill(long IDAB, string type, long IDBill,bool isConsign)
        {
            return repository.GetSettleBill(IDAB, type, IDBill, isConsign).ToList();
        }

        public bool IsSettleRecurring(long IDAB, long IDBill)
        {
            return repository.IsSettleRecurring(IDAB, IDBill);
        }

        public IList<Bill> GetRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetRecurringList(querykey, out newQuerykey).ToList();
        }

        public IList<Order> GetOrderRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetOrderRecurringList(querykey, out newQuerykey).ToList();
        }

        public IList<Bill> GetBillListDN(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetBillListDN(querykey, out newQuerykey).ToList();
        }

        public IList<Bill> GetBillListPL(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetBillListPL(querykey, out newQuerykey).ToList();
        }

        public IList<Bill> GetBillLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetBillLocationList(querykey, out newQuerykey).ToList();
        }

        public IList<Bill> GetBillConLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetBillConLocationList(querykey, out newQuerykey).ToList();
        }

        public IList<Bill> GetBillCategoryList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetBillCategoryList(querykey, out newQuerykey).ToList();
        }

        public IList<Bill> GetBillColorList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetBillColorList(querykey, out newQuerykey).ToList();
        }

        public IList<Bill> GetBillSizeList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey)
        {
            return repository.GetBillSizeList(querykey, out newQuerykey).ToList();
        }

        public bool CheckConIn(long IDAB, long invid)
        {
            return repository.CheckConIn(IDAB, invid);
        }

        public long SaveBill<T>(T model, out MessageJson message)
        {
            return SaveBill(model, out message, false);
        }

        public long SaveBill<T>(T model, out MessageJson message, bool isConsign)
        {
            if (!IsValid(model, out message))
            {
                return 0;
            }
            Bill bill = container.Resolve<ITransformBill<T>>().TransformBill(model);
            long id;
            if (isConsign)
            {
                id = bill.IsRecurring == 1 ? repository.SaveBillRecurring(bill, true) : repository.SaveBill(bill, true);
            }
            else
            {
                id = bill.IsRecurring == 1 ? repository.SaveBillRecurring(bill) : repository.SaveBill(bill);
            }
            message = GetSuccessMessage(id);
            return id;
        }

        public long SaveSettle<T>(T model, out MessageJson message)
        {
            return SaveSettle(model, out message, false);
        }

        public long SaveSettle<T>(T entity, out MessageJson message, bool isConsign)
        {
            if (!IsValid(entity, out message))
            {
                return 0;
            }
            Bill bill = container.Resolve<ITransformBill<T>>().TransformBill(entity);
            long id = isConsign ? repository.SaveSettle(bill, true) : repository.SaveSettle(bill);
            message = GetSuccessMessage(id);
            return id;
        }

        public long SaveOrder<T>(T model, out MessageJson message)
        {
            if (!IsValid(model, out message))
            {
                return 0;
            }
            Order order = container.Resolve<ITransformOrder<T>>().TransformOrder(model);
            long id = order.IsRecurring == 1 ? repository.SaveOrderRecurring(order) : repository.SaveOrder(order);
            message = GetSuccessMessage(id);
            return id;
        }

        //校验不通过时, 返回第一个错误
        private bool IsValid<T>(T model, out MessageJson message)
        {
            message = null;
            ValidationState state = validationService.Validate(model);
            if (state.IsValid)
            {
                return true;
            }
            KeyValuePair<string, string> error = state.Errors.First();
            message = new MessageJson { Key = JsonCallBackType.Error, ControlName = error.Key, Value = error.Value };
            return false;
        }

        private MessageJson GetSuccessMessage(long id)
        {
            return new MessageJson { Key = JsonCallBackType.Success, ControlName = "", Value = id.ToString(), returnId = id.ToString() };
        }
    }
}
