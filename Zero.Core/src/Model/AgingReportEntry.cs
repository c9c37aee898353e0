using System;

namespace Zero.Core.Model
{
    public class AgingReportEntry
    {
        public decimal Amount { get; set; }

        public long BEID { get; set; }

        public string BEName { get; set; }

        public string BENO { get; set; }

        public long BillID { get; set; }

        public string BillNO { get; set; }

        public DateTime Date { get; set; }

        public DateTime DueDate { get; set; }

        public int IsBalance { get; set; }

        public int RemainDay { get; set; }
    }
}
