using System;

namespace Zero.Core.Model
{
    public class GRNGDNEntry
    {
        public decimal AfterQty { get; set; }

        public decimal BeforeQty { get; set; }

        public string BillNO { get; set; }

        public string Category { get; set; }

        public DateTime Date { get; set; }

        public string InvDesc1 { get; set; }

        public string InvDesc2 { get; set; }

        public long InvID { get; set; }

        public string InvName { get; set; }

        public string InvNo { get; set; }

        public string Location { get; set; }

        public decimal MinQty { get; set; }

        public decimal Qty { get; set; }

        public string Status { get; set; }

        public string Unit { get; set; }
    }
}
