/*
 * Property bag with no logic that pairs a BLEntry list with Cur, a single Date, a date range and a
 * company name.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Zero.Core.Model;

namespace Zero.WebHelper.ViewModels
{
    public class ReportModel
    {
        public DateTime Date { get; set; }
        public string Cur { get; set; }
        public List<BLEntry> list { get; set; }

        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string CompanyName { get; set; }
    }
}
