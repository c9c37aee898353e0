/*
 * Carries a title, a single To date with no start date, StocktakeReportEntry rows, an AccountBook
 * and cost strings to a view.
 */
using System;
using System.Collections.Generic;
using Zero.Core.Model;

namespace Zero.WebHelper.ViewModels {
    public class StocktakeReportModel {
        public string Title { get; set; }
        public DateTime To { get; set; }
        public List<StocktakeReportEntry> Entries { get; set; }
        public AccountBook Company { get; set; }
        public string Cur { get; set; }

        public string CostRule { get; set; }

        public string CostName { get; set; }
    }
}
