/*
 * Declares subscription records kept per IDAB: saving them, querying by date range, payment
 * updates, and price, description and currency lookups per subscription number. It also answers
 * whether an IDAB may see reports for a date or holds a subscription type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface ISubscribeRepository
    {
        //保存订阅记录 并订阅
        int Save(long IDAB, List<Subscribe> subscribes);

        //查询订阅记录
        List<Subscribe> Get(long IDAB, DateTime from, DateTime to);

        //保存订阅记录
        int Save(long IDAB, int no);

        //查询订阅记录
        List<Subscribe> GetUser(long IDAB, DateTime from, DateTime to);

        //查询账号总数
        int GetUserAccount(long IDAB, DateTime to);

        //付款
        List<Subscribe> UpdatePay(long IDAB, int no);

        //根据订阅no，查询订阅价格
        decimal GetSubscribeTotal(long IDAB, int no, out string desc);

        //能否查看日期内的报表
        bool HasReportRight(long IDAB, string type, DateTime date);

        //是否订阅类型
        bool HasSubscribe(long IDAB, string type);

        /// <summary>
        /// Removes the subscription identified by no within the IDAB.
        /// </summary>
        void Delete(long IDAB, int no);

        /// <summary>
        /// Returns the currency string for one subscription number.
        /// </summary>
        string GetSubscribeCurrency(long IDAB, int no);
    }
}
