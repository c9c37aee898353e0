using System;

namespace Zero.Core.Model
{
    public class BEInvReportEntry
    {
        public string AccountName { get; set; }

        public string AccountNo { get; set; }

        public string Agent { get; set; }

        public decimal Amount { get; set; }

        public long BEID { get; set; }

        public string BEName { get; set; }

        public string BENO { get; set; }

        public string BENOGroup { get; set; }

        public long BillID { get; set; }

        public string BillNO { get; set; }

        public string Category { get; set; }

        public decimal Cost { get; set; }

        public decimal CostFIFO { get; set; }

        public decimal CostLIFO { get; set; }

        public DateTime Date { get; set; }

        public long EmpID { get; set; }

        public long IDAB { get; set; }

        public long InvID { get; set; }

        public string InvName { get; set; }

        public string InvNo { get; set; }

        public decimal Price { get; set; }

        public decimal Qty { get; set; }

        public decimal UnitCost { get; set; }

        public decimal UnitCostFIFO { get; set; }

        public decimal UnitCostLIFO { get; set; }
    }
}
