/*
 * Carries what a bill list view needs as settable properties: labels, link targets, four
 * permission flags, a date range and the bills, with no logic of its own.
 */
using System;
using System.Collections.Generic;
using Zero.Core.Model;

namespace Zero.WebHelper.ViewModels
{
    public class BillListModel
	{
        public string BillTitle { get; set; }

        public string NoName { get; set; }

        public string ListName { get; set; }

        public string BELabel { get; set; }

        public string SysCurrency { get; set; }

        public string AmountLabel { get; set; }

        public string BusinessType { get; set; }

        public string ShowBE { get; set; }

        public string NewURL { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<Bill> ListData { get; set; }

        public string SearchURI { get; set; }

        public string DeleteURI { get; set; }

        public string TaxName { get; set; }

        public bool HasToBill { get; set; }

        public bool HasCreate { get; set; }

        public bool HasList { get; set; }

        public bool HasDelete { get; set; }

        /// <summary>
        /// An unset date keeps default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public DateTime BillStartDate { get; set; }

        public DateTime BillEndDate { get; set; }
	}
}
