/*
 * Plain data for a voucher, holding header text, a date, and a list of entry lines.
 */
using System;
using System.Collections.Generic;
using Zero.Core.Model;

namespace Zero.WebHelper.ViewModels
{
    public class VoucherModel
    {
        public String VoucherName { get; set; }
        public String CompanyName { get; set; }
        public String VoucherNo { get; set; }
        public DateTime Date { get; set; }
        public string Salesman { get; set; }
        public string Project { get; set; }

        public string Desc { get; set; }
        public string BillType { get; set; }
        public string Cur { get; set; }

        /// <summary>
        /// Stays null until it is assigned.
        /// </summary>
        public List<BillEntryAccount> Entries { get; set; }
    }
}
