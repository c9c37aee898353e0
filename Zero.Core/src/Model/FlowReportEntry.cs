using System;

namespace Zero.Core.Model
{
    public class FlowReportEntry
    {
        public decimal Amount { get; set; }

        public long BillID { get; set; }

        public long BillInvEntryID { get; set; }

        public string BillNO { get; set; }

        public string BillType { get; set; }

        public string Category { get; set; }

        public decimal Cost { get; set; }

        public decimal CostFIFO { get; set; }

        public decimal CostLIFO { get; set; }

        public string Cur { get; set; }

        public DateTime Date { get; set; }

        public long IDAB { get; set; }

        public int InOut { get; set; }

        public long InvID { get; set; }

        public string InvName { get; set; }

        public string InvNo { get; set; }

        public int IsConsignment { get; set; }

        public string Location { get; set; }

        public decimal MinQty { get; set; }

        public decimal Price { get; set; }

        public decimal Qty { get; set; }

        public decimal Rate { get; set; }

        public string RefNo { get; set; }

        public string SettleType { get; set; }

        public decimal UnitCost { get; set; }

        public decimal UnitCostFIFO { get; set; }

        public decimal UnitCostLIFO { get; set; }
    }
}
