using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Zero.Core.Model;

namespace Zero.Core.Infrastructure
{
    public static class Common
    {
        public static string FormatAmount(decimal amount)
        {
            return amount.ToString("#,##0.00");
        }

        public static string FormatAmountReport(decimal amount)
        {
            return amount < 0 ? "(" + (-amount).ToString("#,##0.00") + ")" : amount.ToString("#,##0.00");
        }

        //下一个单据编号: INV0009 -> INV0010
        public static string GetNextNumber(string no)
        {
            if (string.IsNullOrEmpty(no))
            {
                return "1";
            }
            Match match = Regex.Match(no, @"\d+$");
            if (!match.Success)
            {
                return no + "1";
            }
            string next = (decimal.Parse(match.Value) + 1).ToString().PadLeft(match.Value.Length, '0');
            return no.Substring(0, match.Index) + next;
        }

        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, new RegularExpressions().Email);
        }

        //同类型（及全套 ReportAll）之前 (按付款日, 再按编号) 已付款订阅的到期日 (与 SubscribeRepository.HasReportRight 的计算相同)
        public static DateTime GetExpiredDate(List<Subscribe> subscribes, Subscribe entry)
        {
            DateTime start = new DateTime(1900, 1, 1);
            foreach (Subscribe s in subscribes.Where(c => (c.Type == entry.Type || c.Type == SubscribeType.ReportAll && entry.Type != SubscribeType.User) && c.IsPaid == 1
                && (c.PayDate < entry.PayDate || c.PayDate == entry.PayDate && c.NO < entry.NO)).OrderBy(c => c.PayDate).ThenBy(c => c.NO))
            {
                if (start != new DateTime(1900, 1, 1) && s.PayDate <= start)
                {
                    start = start.AddMonths(s.Period);
                }
                else
                {
                    start = s.PayDate.AddMonths(s.Period).AddDays(-1);
                }
            }
            return start;
        }
    }
}
