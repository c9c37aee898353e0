/*
 * Holds report inputs for a view as settable properties: labels, a from/To range, BEReportEntry
 * rows, an AccountBook and a GSTName string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
namespace Zero.WebHelper.ViewModels
{
    public class CommonReportModel {
        public string Title { get; set; }
        public string BEName { get; set; }
        public string BillName { get; set; }
        public DateTime from { get; set; }
        public DateTime To { get; set; }
        /// <summary>
        /// Entries is null until it is assigned.
        /// </summary>
        public List<BEReportEntry> Entries { get; set; }
        public AccountBook Company { get; set; }
        public string Cur { get; set; }
        public string BusinessType { get; set; }
        public string GSTName { get; set; }
    }
}
