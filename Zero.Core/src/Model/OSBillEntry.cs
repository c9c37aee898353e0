using System;

namespace Zero.Core.Model
{
    public class OSBillEntry
    {
        public long BEID { get; set; }

        public long BillID { get; set; }

        public string BillNO { get; set; }

        public string BillType { get; set; }

        public string Cur { get; set; }

        public DateTime Date { get; set; }

        public string Emp { get; set; }

        public long EmpID { get; set; }

        public long IDAB { get; set; }

        public long IDBillEntryInv { get; set; }

        public long IDOrderEntryInv { get; set; }

        public long InvID { get; set; }

        public string OrderNO { get; set; }

        public string OrderType { get; set; }

        public decimal Price { get; set; }

        public string Proj { get; set; }

        public long ProjID { get; set; }

        public decimal Qty { get; set; }

        public decimal Rate { get; set; }
    }
}
