/*
 * Passes view data: labels, a date range, MonthlyReportEntry rows, an AccountBook, a
 * BusinessEntity, Rate and OverDays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
namespace Zero.WebHelper.ViewModels {
    public class MonthlyReportModel {
        public string Title { get; set; }
        public string BEName { get; set; }
        public string BillName { get; set; }
        public string BETo { get; set; }
        public DateTime from { get; set; }
        public DateTime To { get; set; }
        public List<MonthlyReportEntry> Entries { get; set; }
        public AccountBook Company { get; set; }
        public string Cur { get; set; }
        /// <summary>
        /// Rate and OverDays default to zero when unset, and no range is enforced.
        /// </summary>
        public decimal Rate { get; set; }

        public BusinessEntity BE { get; set; }
        public int OverDays { get; set; }
    }
}
