using System;
using System.Collections.Generic;

namespace Zero.Core.Model
{
    public class Bill
    {
        public List<BillEntryAccount> AccountEntries { get; set; }

        public decimal Amount { get; set; }

        public string BalanceAcctName { get; set; }

        public string BalanceAcctProjNO { get; set; }

        public string BEName { get; set; }

        public string BENO { get; set; }

        public string BEOrderNO { get; set; }

        public string BillType { get; set; }

        public int CreditTerm { get; set; }

        public string Cur { get; set; }

        public decimal CurAmount { get; set; }

        public DateTime Date { get; set; }

        public string DeliveryNO { get; set; }

        public string Desc { get; set; }

        public string EmpName { get; set; }

        public string EmpNO { get; set; }

        public DateTime End { get; set; }

        public string Frequency { get; set; }

        public long IDAB { get; set; }

        public long IDAcctARAP { get; set; }

        public long IDAcctBalance { get; set; }

        public long IDAcctReturn { get; set; }

        public long IDAcctTax { get; set; }

        public long IDBE { get; set; }

        public long IDBill { get; set; }

        public long IDEmp { get; set; }

        public long IDProj { get; set; }

        public long IDRecurringBy { get; set; }

        public List<BillEntryInv> InventoryEntries { get; set; }

        public int IsBalance { get; set; }

        public short IsRecurring { get; set; }

        public string NatureCur { get; set; }

        public string NoBill { get; set; }

        public string OrderNO { get; set; }

        public string PackingListNO { get; set; }

        public decimal PayAmount { get; set; }

        public string ProjName { get; set; }

        public string ProjNO { get; set; }

        public decimal Rate { get; set; }

        public string RecurringDesc { get; set; }

        public decimal SettleAmount { get; set; }

        public DateTime Start { get; set; }

        public decimal TaxAmount { get; set; }

        public decimal TaxRate { get; set; }

        public string UserNo { get; set; }
    }
}
