using System;
using System.Collections.Generic;

namespace Zero.Core.Model
{
    public class Order
    {
        public List<OrderEntryAccount> AccountEntries { get; set; }

        public decimal Amount { get; set; }

        public string BEName { get; set; }

        public string BENO { get; set; }

        public string BEOrderNO { get; set; }

        public int CreditTerm { get; set; }

        public string Cur { get; set; }

        public decimal CurAmount { get; set; }

        public DateTime Date { get; set; }

        public string Desc { get; set; }

        public string EmpName { get; set; }

        public string EmpNO { get; set; }

        public DateTime End { get; set; }

        public string Frequency { get; set; }

        public long IDAB { get; set; }

        public long IDBE { get; set; }

        public long IDEmp { get; set; }

        public long IDOrder { get; set; }

        public long IDProj { get; set; }

        public long IDRecurringBy { get; set; }

        public List<OrderEntryInv> InventoryEntries { get; set; }

        public int IsRecurring { get; set; }

        public List<OrderLineA> LineA { get; set; }

        public string NoOrder { get; set; }

        public string OrderType { get; set; }

        public string ProjName { get; set; }

        public string ProjNO { get; set; }

        public decimal Rate { get; set; }

        public string RecurringDesc { get; set; }

        public DateTime Start { get; set; }

        public decimal TaxAmount { get; set; }

        public decimal TaxRate { get; set; }

        public string UserNo { get; set; }
    }
}
