using System.Collections.Generic;
using System;

namespace Zero.Core.Model
{
    public class OSOrderEntry
    {
        public long BEID { get; set; }

        public string BEName { get; set; }

        public string BENO { get; set; }

        public string BENoGroup { get; set; }

        public IEnumerable<OSBillEntry> Bills { get; set; }

        public string Cur { get; set; }

        public DateTime Date { get; set; }

        public string Emp { get; set; }

        public long EmpID { get; set; }

        public long IDAB { get; set; }

        public long IDOrderEntryInv { get; set; }

        public long InvID { get; set; }

        public string InvName { get; set; }

        public string InvNo { get; set; }

        public long OrderID { get; set; }

        public string OrderNO { get; set; }

        public decimal Price { get; set; }

        public string Proj { get; set; }

        public long ProjID { get; set; }

        public decimal Qty { get; set; }

        public decimal Rate { get; set; }
    }
}
