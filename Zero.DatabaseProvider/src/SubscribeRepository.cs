/*
 * Stores and reads subscription rows for one account key through a shared `Entities` context,
 * grouping rows into batches numbered by FNO within each IDAB. Saving a list appends a new batch
 * numbered one above the account's highest FNO. Saving by number copies an existing batch into a
 * new unpaid batch that points back to it, and UpdatePay later marks a batch paid with today's
 * date. Read methods filter rows by date or type. HasReportRight chains paid periods into coverage
 * windows, and GetSubscribeTotal prices a batch and builds a query-string fragment for each of its
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;
using System.Transactions;
using Zero.Core.Infrastructure;

namespace Zero.DatabaseProvider
{
    public class SubscribeRepository : ISubscribeRepository
    {
        /// <summary>
        /// One context per repository instance, so every query and every SaveChanges call here
        /// share its change tracking; rows loaded by UpdatePay are the tracked objects that its
        /// SaveChanges writes back.
        /// </summary>
        private Entities entities = new Entities();

        /// <summary>
        /// The batch number comes from rows of the IDAB argument, while each new row takes its
        /// account key from the item's own IDAB.
        /// </summary>
        public int Save(long IDAB, List<Subscribe> subscribes)
        {
            // Stays 0 when the list is null or empty, and in that case nothing is written.
            int no = 0;
            if (subscribes != null && subscribes.Count > 0)
            {
                // Highest FNO for the account; for example, with batches 1 to 3 stored the new
                // batch is 4, and with none stored it is 1.
                var max = entities.TSubscribe.Where(c => c.FIDAB == IDAB)
                                             .OrderByDescending(c => c.FNO)
                                             .FirstOrDefault();
                if (max != null)
                {
                    no = max.FNO;
                }
                no++;
                foreach (var i in subscribes)
                {
                    var r = new TSubscribe();
                    r.FIDAB = i.IDAB;
                    r.FNO = no;
                    r.FType = i.Type;
                    r.FSubscribeDate = i.SubscribeDate;
                    r.FPayDate = i.PayDate;
                    r.FPeriod = i.Period;
                    r.FIsPaid = i.IsPaid;
                    r.FAmount = i.Amount;
                    r.FRefNO = i.RefNO;
                    r.FUserAccount = i.UserAccount;
                    r.FCur = i.Cur;
                    entities.AddToTSubscribe(r);
                }
                // A single SaveChanges writes the whole batch.
                entities.SaveChanges();
            }
            return no;
        }

        /// <summary>
        /// DateTime.MinValue and DateTime.MaxValue act as "no bound" values; any other from or to
        /// value is an inclusive bound on FSubscribeDate.
        /// </summary>
        public List<Subscribe> Get(long IDAB, DateTime from, DateTime to)
        {
            var q = entities.TSubscribe.Where(c => c.FIDAB == IDAB);
            if (from != DateTime.MinValue)
            {
                q = q.Where(c => c.FSubscribeDate >= from);
            }
            if (to != DateTime.MaxValue)
            {
                q = q.Where(c => c.FSubscribeDate <= to);
            }
            // StartDate and ExpiredDate are not set by this projection.
            return q.Select(c => new Subscribe
            {
                IDAB = c.FIDAB,
                NO = c.FNO,
                RefNO=c.FRefNO,
                Type = c.FType,
                SubscribeDate = c.FSubscribeDate,
                PayDate = c.FPayDate,
                IsPaid = c.FIsPaid,
                Period = c.FPeriod,
                Amount = c.FAmount,
                UserAccount = c.FUserAccount,
                Cur = c.FCur,
            }).ToList();
        }

        /// <summary>
        /// Copies batch `no` into a new batch and returns the new number, or 0 when the source
        /// batch has no rows.
        /// </summary>
        public int Save(long IDAB, int no)
        {
            int n = 0;
            var q = entities.TSubscribe.Where(c => c.FIDAB == IDAB &&
                                                   c.FNO==no )
                                             .OrderBy(c => c.FIDSubscribe);
            // Today's date without its time part becomes the SubscribeDate of every copy.
            var date= DateTime.Now.Date;
            if (q != null && q.Count() > 0)
            {
                // Numbered the same way as the list overload, so the copy always gets a number
                // above every existing batch of the account.
                var max = entities.TSubscribe.Where(c => c.FIDAB == IDAB)
                                             .OrderByDescending(c => c.FNO)
                                             .FirstOrDefault();
                if (max != null)
                {
                    n = max.FNO;
                }
                n++;
                foreach (var i in q)
                {
                    var r = new TSubscribe();
                    r.FIDAB = i.FIDAB;
                    r.FNO = n;
                    r.FType = i.FType;
                    // A PayDate of 1900-01-01 together with FIsPaid 0 leaves the copy unpaid until
                    // UpdatePay runs; HasReportRight only reads rows with FIsPaid 1.
                    r.FSubscribeDate = date;
                    r.FPayDate = new DateTime(1900,1,1);
                    r.FPeriod = i.FPeriod;
                    r.FIsPaid = 0;
                    r.FAmount = i.FAmount;
                    // RefNO keeps the source batch number; for example, renewing batch 2 when the
                    // highest is 5 yields batch 6 with RefNO 2.
                    r.FRefNO = i.FNO;
                    r.FUserAccount = i.FUserAccount;
                    r.FCur = i.FCur;
                    entities.AddToTSubscribe(r);
                }
                entities.SaveChanges();
            }
            return n;
        }

        /// <summary>
        /// Same as Get but limited to rows of type SubscribeType.User.
        /// </summary>
        public List<Subscribe> GetUser(long IDAB, DateTime from, DateTime to)
        {
            var q = entities.TSubscribe.Where(c => c.FIDAB == IDAB &&
                                                   c.FType==SubscribeType.User);
            if (from != DateTime.MinValue)
            {
                q = q.Where(c => c.FSubscribeDate >= from);
            }
            if (to != DateTime.MaxValue)
            {
                q = q.Where(c => c.FSubscribeDate <= to);
            }
            return q.Select(c => new Subscribe
            {
                IDAB = c.FIDAB,
                NO = c.FNO,
                RefNO = c.FRefNO,
                Type = c.FType,
                SubscribeDate = c.FSubscribeDate,
                PayDate = c.FPayDate,
                IsPaid = c.FIsPaid,
                Period = c.FPeriod,
                Amount = c.FAmount,
                UserAccount = c.FUserAccount,
                Cur = c.FCur,
            }).ToList();
        }

        /// <summary>
        /// Sums FUserAccount over paid rows of any type whose period covers `to`.
        /// </summary>
        public int GetUserAccount(long IDAB, DateTime to)
        {
            int userAccount = 0;
            var q = entities.TSubscribe.Where(c => c.FIDAB == IDAB &&
                                                   c.FIsPaid==1);
            if (entities != null && q.Count()>0)
            {
                foreach (var i in q)
                {
                    // A row covers PayDate through PayDate plus Period months minus one day; for
                    // example, a row paid on the 15th with Period 3 covers up to the 14th three
                    // months later, and `to` outside that range skips the row.
                    if (to < i.FPayDate || to > i.FPayDate.AddMonths(i.FPeriod).AddDays(-1))
                    {
                        continue;
                    }
                    userAccount += i.FUserAccount;
                }
            }
            return userAccount;
        }

        /// <summary>
        /// Marks every row of the batch paid today and returns copies of the updated rows; an
        /// unknown batch gives an empty list and no save.
        /// </summary>
        public List<Subscribe> UpdatePay(long IDAB, int no)
        {
            var q = entities.TSubscribe
                                .Where(c => c.FIDAB == IDAB &&
                                                   c.FNO == no)
                                .OrderBy(c => c.FIDSubscribe);
            var date= DateTime.Now.Date;
            var list = new List<Subscribe>();
            if (q != null && q.Count() > 0)
            {
                foreach (var i in q)
                {
                    i.FPayDate = date;
                    i.FIsPaid = 1;
                    var s=new Subscribe();
                    s.IDAB=i.FIDAB;
                    s.NO=i.FNO;
                    s.RefNO=i.FRefNO;
                    s.Type=i.FType;
                    s.SubscribeDate=i.FSubscribeDate;
                    s.PayDate=i.FPayDate;
                    s.IsPaid=i.FIsPaid;
                    s.Period=i.FPeriod;
                    s.Amount=i.FAmount;
                    s.UserAccount=i.FUserAccount;
                    s.Cur=i.FCur;
                    list.Add(s);
                }
                // A single save persists the new PayDate and FIsPaid for every row.
                entities.SaveChanges();
            }
            return list;
        }

        /// <summary>
        /// Returns the batch price and, through desc, the concatenated item fragments, numbered
        /// from 1 in FIDSubscribe order.
        /// </summary>
        public decimal GetSubscribeTotal(long IDAB, int no,out string desc)
        {
            decimal total = 0;
            desc = "";
            int subIndex = 1;
            var q = entities.TSubscribe
                                .Where(c => c.FIDAB == IDAB &&
                                                   c.FNO == no)
                                .OrderBy(c => c.FIDSubscribe);
            var date= DateTime.Now.Date;
            if (q != null && q.Count() > 0)
            {
                foreach (var i in q)
                {
                    // User rows also multiply by the user count: amount 10, period 3 and 5 users
                    // give 150, while other types give amount times period, here 30.
                    if (i.FType == SubscribeType.User)
                    {
                        total += i.FAmount * i.FPeriod * (decimal)i.FUserAccount;
                    }
                    else
                    {
                        total += i.FAmount * i.FPeriod;
                    }

                    desc = desc + GetUrlStringBySubscribe(i, subIndex);
                    subIndex++;
                }
                entities.SaveChanges();
            }
            return total;
        }

        /// <summary>
        /// Currency of the batch's first row by FIDSubscribe, or an empty string when the batch has
        /// no rows.
        /// </summary>
        public string GetSubscribeCurrency(long IDAB, int no)
        {
            string cur = "";
            var q = entities.TSubscribe
                                .Where(c => c.FIDAB == IDAB &&
                                                   c.FNO == no)
                                .OrderBy(c => c.FIDSubscribe)
                                .FirstOrDefault();
            if (q != null)
            {
                cur = q.FCur;
                entities.SaveChanges();
            }
            return cur;
        }

        /// <summary>
        /// Builds "&amp;item_name_N=desc&amp;amount_N=amount" for item index N, with the amount
        /// rounded to two decimals; a null row yields an empty string.
        /// </summary>
        private string GetUrlStringBySubscribe(TSubscribe sub, int i)
        {
            string url = "";
            string desc = "";
            decimal amount = 0;
            if (sub != null)
            {
                if (sub.FType == SubscribeType.ReportAll)
                {
                    desc = string.Format("Full Package - All Items in Reports Zone and Functions Zone ({0}-month)  ", sub.FPeriod);
                    amount = sub.FAmount * sub.FPeriod;
                }
                else if (sub.FType == SubscribeType.User)
                {
                    desc = string.Format("Multi-Users Access Right - {0} Users ({1}-month)  ", sub.FUserAccount, sub.FPeriod);
                    amount = sub.FAmount * sub.FPeriod * sub.FUserAccount;
                }
                else
                {
                    if (sub.FType == SubscribeType.FunctionZone)
                    {
                        // Only this description escapes "&" as "%26", so that text from
                        // FunctionZoneDetail cannot start a new query-string parameter.
                        desc = string.Format("Functions Zone - {1} ({0}-month) ", sub.FPeriod, SubscribeString.FunctionZoneDetail).Replace("&", "%26");
                    }
                    else
                    {
                        // Any other type is treated as a report, and the type value itself appears
                        // in the text.
                        desc = string.Format("Reports Zone - {0} ({1}-month)  ", sub.FType, sub.FPeriod);
                    }
                    amount = sub.FAmount * sub.FPeriod;
                }
                url = string.Format("&item_name_{0}={2}&amount_{0}={3}", i, sub.FType, desc, Math.Round(amount, 2));

            }
            return url;
        }

        #region check access right
        /// <summary>
        /// True when `date` falls inside the coverage window of any paid row of `type` or of
        /// ReportAll, where windows are chained in PayDate, then NO, order.
        /// </summary>
        public bool HasReportRight(long IDAB, string type,DateTime date)
        {
            bool result = false;
            // `start` holds the end of the coverage built so far, and 1900-01-01 marks that none
            // has been built yet.
            DateTime start = new DateTime(1900, 1, 1);
            var q = entities.TSubscribe.Where(c => 
                                                   c.FIDAB==IDAB&&
                                                   c.FIsPaid==1&&
                                                   (c.FType==type||
                                                   c.FType==SubscribeType.ReportAll))
                                                   .Select(c => new Subscribe
                                                   {
                                                    IDAB = c.FIDAB,
                                                    NO = c.FNO,
                                                    RefNO=c.FRefNO,
                                                    Type = c.FType,
                                                    SubscribeDate = c.FSubscribeDate,
                                                    PayDate = c.FPayDate,
                                                    IsPaid = c.FIsPaid,
                                                    Period = c.FPeriod,
                                                    Amount = c.FAmount,
                                                    UserAccount = c.FUserAccount,
                                                    Cur = c.FCur,
                                                   })
                                                   .OrderBy(c=>c.PayDate)
                                                   .ThenBy(c=>c.NO);
            // Materialized so StartDate and ExpiredDate can be set in memory.
            var list=q.ToList();
            foreach (var i in list)
            {
                // A row paid while earlier coverage is still running begins the day after that
                // coverage ends instead of on its PayDate.
                if (i.PayDate <= start)
                {
                    i.StartDate = start.AddDays(1);
                }
                else
                {
                    i.StartDate = i.PayDate;
                }
                if (start == new DateTime(1900, 1, 1))
                {
                    // First row: PayDate plus Period months minus one day, so a 1-month row paid
                    // on the 10th ends on the 9th of the next month.
                    start = i.PayDate.AddMonths(i.Period).AddDays(-1);
                }
                else
                {
                    // A payment inside running coverage extends it, so a 2-month row paid before
                    // that end of the 9th moves the end to the 9th two months later; a later
                    // payment starts a fresh window.
                    if (i.PayDate <= start)
                    {
                        start = start.AddMonths(i.Period);
                    }
                    else
                    {
                        start = i.PayDate.AddMonths(i.Period).AddDays(-1);
                    }
                }
                i.ExpiredDate = start;

            }
            // Bounds are inclusive at both ends.
            var q2 = list.Where(c => c.StartDate<=date&&c.ExpiredDate>=date);
            if (q2 != null && q2.Count() >0)
            {
                result = true;
            }

            return result;
        }
        /// <summary>
        /// True when any row of `type` or of ReportAll exists for the account, whether or not it is
        /// paid.
        /// </summary>
        public bool HasSubscribe(long IDAB, string type)
        {
            bool result = false;
               var q = entities.TSubscribe.Where(c => 
                                                   c.FIDAB==IDAB&&
                                                   (c.FType==type||
                                                   (c.FType!=type&&
                                                   c.FType==SubscribeType.ReportAll)))
                                                   .FirstOrDefault();
            if (q != null)
            {
                result = true;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Removes every row of the batch and saves them together; nothing is saved when no row
        /// matches.
        /// </summary>
        public void Delete(long IDAB, int no)
        {
            var q = entities.TSubscribe.Where(c => c.FIDAB == IDAB &&
                                                   c.FNO == no);
            if (q != null && q.Count() > 0)
            {
                foreach (var i in q)
                {
                    entities.DeleteObject(i);
                }
                entities.SaveChanges();
            }
        }
    }
}
