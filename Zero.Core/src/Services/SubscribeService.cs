using System;
using System.Collections.Generic;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class SubscribeService : ISubscribeService
    {
        private readonly ISubscribeRepository repository;

        public SubscribeService(ISubscribeRepository repository)
        {
            this.repository = repository;
        }

        public int Save(long IDAB, List<Subscribe> subscribes)
        {
            return repository.Save(IDAB, subscribes);
        }

        public List<Subscribe> Get(long IDAB, DateTime from, DateTime to)
        {
            return repository.Get(IDAB, from, to);
        }

        public int Save(long IDAB, int no)
        {
            return repository.Save(IDAB, no);
        }

        public List<Subscribe> GetUser(long IDAB, DateTime from, DateTime to)
        {
            return repository.GetUser(IDAB, from, to);
        }

        public int GetUserAccount(long IDAB, DateTime to)
        {
            return repository.GetUserAccount(IDAB, to);
        }

        public List<Subscribe> UpdatePay(long IDAB, int no)
        {
            return repository.UpdatePay(IDAB, no);
        }

        public decimal GetSubscribeTotal(long IDAB, int no, out string desc)
        {
            return repository.GetSubscribeTotal(IDAB, no, out desc);
        }

        public bool HasReportRight(long IDAB, string type, DateTime date)
        {
            return repository.HasReportRight(IDAB, type, date);
        }

        public bool HasSubscribe(long IDAB, string type)
        {
            return repository.HasSubscribe(IDAB, type);
        }

        public void Delete(long IDAB, int no)
        {
            repository.Delete(IDAB, no);
        }

        public string GetSubscribeCurrency(long IDAB, int no)
        {
            return repository.GetSubscribeCurrency(IDAB, no);
        }

        //已付款订阅的到期日
        public DateTime GetExpiredDate(long IDAB, string type, DateTime date, out bool hasSubscribe)
        {
            List<Subscribe> subscribes = repository.Get(IDAB, DateTime.MinValue, DateTime.MaxValue);
            hasSubscribe = subscribes.Exists(c => (c.Type == type || c.Type == SubscribeType.ReportAll) && c.IsPaid == 1);
            return Common.GetExpiredDate(subscribes, new Subscribe { Type = type, NO = int.MaxValue, PayDate = date });
        }
    }
}
