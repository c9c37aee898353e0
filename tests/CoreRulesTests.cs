using System;
using System.Collections.Generic;
using Unity;
using Xunit;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Repositories;
using Zero.Core.Services;
using Zero.Core.Transform;
using Zero.Core.Validation;

namespace QuadaVan.Tests
{
    public class CoreRulesTests
    {
        [Fact]
        public void NextNumberKeepsPrefixAndPadding()
        {
            Assert.Equal("INV0010", Common.GetNextNumber("INV0009"));
            Assert.Equal("A1", Common.GetNextNumber("A"));
        }

        [Fact]
        public void ExpiredDateChainsPaidSubscriptionsOfTheSameType()
        {
            var subscribes = new List<Subscribe>
            {
                new Subscribe { NO = 1, Type = SubscribeType.ReportSales, IsPaid = 1, PayDate = new DateTime(2020, 1, 1), Period = 3 },
                new Subscribe { NO = 2, Type = SubscribeType.ReportSales, IsPaid = 1, PayDate = new DateTime(2020, 2, 1), Period = 1 },
                new Subscribe { NO = 3, Type = SubscribeType.ReportSales, IsPaid = 0, PayDate = new DateTime(2020, 2, 2), Period = 12 },
                new Subscribe { NO = 4, Type = SubscribeType.ReportPur, IsPaid = 1, PayDate = new DateTime(2020, 2, 3), Period = 12 },
            };
            var next = new Subscribe { NO = 5, Type = SubscribeType.ReportSales, PayDate = new DateTime(2020, 3, 1) };

            Assert.Equal(new DateTime(2020, 4, 30), Common.GetExpiredDate(subscribes, next));
        }

        [Fact]
        public void SaveBillValidatesThenTransformsAndSaves()
        {
            var repository = new BillRepositoryRecorder();
            IUnityContainer container = new UnityContainer();
            container.RegisterInstance<IBillRepository>(repository)
                .RegisterType<IValidationService, ValidationService>()
                .RegisterType<IValidator<Expense>, ExpenseValidator>()
                .RegisterType<ITransformBill<Expense>, ExpenseTransform>();
            BillService service = container.Resolve<BillService>();
            MessageJson message;

            Assert.Equal(0, service.SaveBill(new Expense { NoBill = "" }, out message));
            Assert.Equal(JsonCallBackType.Error, message.Key);
            Assert.Null(repository.Saved);

            var expense = new Expense { NoBill = "EXP001", AccountEntries = new List<BillEntryAccount> { new BillEntryAccount() } };
            service.SaveBill(expense, out message);
            Assert.Equal(JsonCallBackType.Success, message.Key);
            Assert.Equal(BusinessType.Expenses, repository.Saved.BillType);
        }

        private class BillRepositoryRecorder : IBillRepository
        {
            public Bill Saved;

            public long SaveBill(Bill bill) { Saved = bill; return 7; }
            public long SaveBillRecurring(Bill bill, bool isConsign) { Saved = bill; return 8; }

            public Bill GetBillById(long IDAB, long id) { throw new NotImplementedException(); }
            public long SaveBill(Bill bill, bool isConsign) { throw new NotImplementedException(); }
            public long SaveBillRecurring(Bill bill) { throw new NotImplementedException(); }
            public void EditBill(Bill bill) { throw new NotImplementedException(); }
            public void DeleteBill(long IDAB, long id) { throw new NotImplementedException(); }
            public void DeleteBill(long IDAB, long id, bool isConsign) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetBillList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public Voucher GetVoucherById(long IDAB, long id) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<BillEntryInv> GetBillEntryInvReturnable(long IDAB, long id) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetBillReturnable(QueryKeyBillSettlement key) { throw new NotImplementedException(); }
            public BillEntryAccount GetEntryAccount(long IDAB, long IDBill, string nature, short dc) { throw new NotImplementedException(); }
            public long SaveSettle(Bill bill) { throw new NotImplementedException(); }
            public long SaveSettle(Bill bill, bool isConsign) { throw new NotImplementedException(); }
            public long SaveOrder(Order order) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetOrderList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public Order GetOrderById(long IDAB, long id) { throw new NotImplementedException(); }
            public void DeleteOrder(long IDAB, long id) { throw new NotImplementedException(); }
            public bool BillIsExist(long IDAB, string billType, string noBill) { throw new NotImplementedException(); }
            public bool BillIsExist(long IDAB, string billType, string noBill, bool isConsign) { throw new NotImplementedException(); }
            public bool OrderIsExist(long IDAB, string orderType, string noOrder) { throw new NotImplementedException(); }
            public string GetBillTypeById(long IDAB, long id, out long IDBE) { throw new NotImplementedException(); }
            public Bill GetInvoiceById(long IDAB, long id) { throw new NotImplementedException(); }
            public Order GetOrderInvById(long IDAB, long id) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetSettleBill(long IDAB, string type, long IDBill) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetSettleBill(long IDAB, string type, long IDBill, bool isConsign) { throw new NotImplementedException(); }
            public long SaveOrderRecurring(Order order) { throw new NotImplementedException(); }
            public bool IsSettleRecurring(long IDAB, long IDBill) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Order> GetOrderRecurringList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetBillListDN(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetBillListPL(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetBillLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetBillConLocationList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetBillCategoryList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetBillSizeList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public System.Linq.IQueryable<Bill> GetBillColorList(QueryKeyBillList querykey, out QueryKeyBillList newQuerykey) { throw new NotImplementedException(); }
            public bool CheckConIn(long IDAB, long invid) { throw new NotImplementedException(); }
        }
    }
}
