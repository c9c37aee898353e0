/*
 * Carries the data for a bill page as settable auto-properties with no logic of its own: labels,
 * identifiers, names, currency and tax figures, boolean flags and date ranges. Nothing is computed
 * or checked here. Whatever fills the object decides every value and keeps related members
 * consistent, such as an identifier and its matching name. Members that are never set keep their
 * language defaults: null for strings and the list, zero for numbers, false for flags, and
 * DateTime.MinValue for dates.
 */
using System.Collections.Generic;

namespace Zero.WebHelper.ViewModels
{
    public class BillModel
    {
        public string BillTitle { get; set; }

        public bool ShowEntryCurrency { get; set; }

        /// <summary>
        /// Currency, SysCurrency and Rate are set independently, and nothing here derives one from
        /// the others.
        /// </summary>
        public string Currency { get; set; }
        public string SysCurrency { get; set; }
        public decimal BalanceAmount { get; set; }
        public decimal Rate { get; set; }

        /// <summary>
        /// Stays null until it is assigned, so code must set it before enumerating it.
        /// </summary>
        public List<Core.Model.Currency> Currencies { get; set; }
        public string GST { get; set; }
        /// <summary>
        /// GSTRate is a separate decimal that is not derived from the GST string.
        /// </summary>
        public decimal GSTRate { get; set; }
        public string NO { get; set; }
        public System.DateTime Date { get; set; }
        public long IDBill { get; set; }
        public string BEName { get; set; }
        public string ProjName { get; set; }

        public string EmpName { get; set; }
        public string Desc { get; set; }

        public int CreditTerm { get; set; }
        public int EntryID { get; set; }
        public int EntryIDInv { get; set; }

        /// <summary>
        /// These dropdown members are plain strings, not collections, and hold whatever text the
        /// filler supplies.
        /// </summary>
        public string AccountDropDownList { get; set; }
        public string InventoryDropDownList { get; set; }

        public string SalesmanDropDownList { get; set; }
        public string ProjectDropDownList { get; set; }
        public string BEDropDownList { get; set; }

        public string BusinessType { get; set; }

        public string Operate { get; set; }
        public long IDBE { get; set; }

        public string BELabel { get; set; }
        public string BEURL { get; set; }
        public string NoLabel { get; set; }

        public string EmployeeLabel { get; set; }
        public string SettleLabel { get; set; }

        public long IDAcctDebit { get; set; }
        public long IDAcctCredit { get; set; }

        public long IDProj { get; set; }
        public long IDEmp { get; set; }

        public string ProjNO { get; set; }
        public string BENO { get; set; }
        public string EmpNO { get; set; }

        public long IDInvDefault { get; set; }
        public long IDInvDefaultLocation { get; set; }
        public string NameInvDefaultLocation { get; set; }
        public string NameInvDefault { get; set; }
        public string NameAcctDebit { get; set; }
        public string NameAcctCredit { get; set; }
        public bool HasPend { get; set; }
        public bool HasToBill { get; set; }
        public bool HasCreate { get; set; }
        public bool HasList { get; set; }
        public bool HasDelete { get; set; }
        /// <summary>
        /// Typed as short rather than bool, so it can hold more than two values.
        /// </summary>
        public short IsRecurring { get; set; }
        public string RecurringDesc { get; set; }
        public string Frequency { get; set; }
        /// <summary>
        /// Nothing here requires Start to come before End.
        /// </summary>
        public System.DateTime Start { get; set; }
        public System.DateTime End { get; set; }
        public string OrderNOLabel { get; set; }
        public string BEOrderNOLabel { get; set; }
        public string DeliveryNOLabel { get; set; }
        public string PackingListNOLabel { get; set; }
        public string OrderNO { get; set; }
        public string BEOrderNO { get; set; }
        public string DeliveryNO { get; set; }
        public string PackingListNO { get; set; }
        /// <summary>
        /// The order of these two dates is not checked either.
        /// </summary>
        public System.DateTime BillStartDate { get; set; }
        public System.DateTime BillEndDate { get; set; }
    }
}
