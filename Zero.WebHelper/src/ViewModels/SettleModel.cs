/*
 * Data holder with no methods that carries currency and GST values, bill and entity identifiers,
 * display labels, URLs, account IDs, error texts and flags in one object. Every member is an
 * auto-property, so anything left unset keeps its default: null for strings and Currencies, zero
 * for numbers, false for flags and DateTime.MinValue for dates.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Zero.Core.Model;

namespace Zero.WebHelper.ViewModels
{
    public class SettleModel
    {
        public string BillTitle { get; set; }
        public bool ShowEntryCurrency { get; set; }
        public string Currency { get; set; }
        public string SysCurrency { get; set; }
        /// <summary>
        /// Rate and GSTRate are decimal, so they hold values exactly in base ten, and nothing here
        /// checks their range or sign.
        /// </summary>
        public decimal Rate { get; set; }
        public List<Currency> Currencies { get; set; }
        public string GST { get; set; }
        public decimal GSTRate { get; set; }
        public string NO { get; set; }
        public DateTime Date { get; set; }
        public long IDBill { get; set; }
        public string BEName { get; set; }
        public string ProjName { get; set; }
        public string EmpName { get; set; }
        public string Desc { get; set; }
        public int CreditTerm { get; set; }
        public int EntryID { get; set; }
        public int EntryIDInv { get; set; }
        /// <summary>
        /// The dropdown members hold whole string values, not item collections.
        /// </summary>
        public string AccountDropDownList { get; set; }
        public string InventoryDropDownList { get; set; }
        public string BusinessType { get; set; }
        public string AccountDropDownListOld { get; set; }
        public long IDBE { get; set; }
        public string BELabel { get; set; }
        public string BEURL { get; set; }
        public string NoLabel { get; set; }
        public string EmployeeLabel { get; set; }
        public string SettleLabel { get; set; }
        public string BillLabel { get; set; }
        public string BillNoLabel { get; set; }
        public string BillReturnLabel { get; set; }
        public string BillDeLabel { get; set; }
        public string BillAmountLabel { get; set; }
        public string URLList { get; set; }
        public string URLNew { get; set; }
        /// <summary>
        /// These account IDs stay 0 when unset, and nothing here tells an unset ID from a real one.
        /// </summary>
        public long IDTaxPayable { get; set; }
        public long IDTaxReceivable { get; set; }
        public long IDAccountsReceivable { get; set; }
        public long IDAccountsPayable { get; set; }
        public long IDSalesReturn { get; set; }
        public long IDPurchaseReturn { get; set; }
        public long IDCash { get; set; }
        public string ErrorNoDetail { get; set; }
        public string ErrorNoAccount { get; set; }
        public string ErrorNotEqual { get; set; }
        public string NameCash { get; set; }
        public string NameSalesReturn { get; set; }
        public string NameTaxPayable { get; set; }
        /// <summary>
        /// The Has flags default to false, so a caller that never sets them leaves all three off.
        /// </summary>
        public bool HasCreate { get; set; }
        public bool HasList { get; set; }
        public bool HasDelete { get; set; }
        /// <summary>
        /// BillStartDate and BillEndDate are independent, and nothing here requires the start to
        /// fall on or before the end.
        /// </summary>
        public DateTime BillStartDate { get; set; }
        public DateTime BillEndDate { get; set; }
    }
}
