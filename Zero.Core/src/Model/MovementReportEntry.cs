using System;

namespace Zero.Core.Model
{
    public class MovementReportEntry
    {
        public decimal Amount { get; set; }

        public decimal AmountCur { get; set; }

        public long BEID { get; set; }

        public string BEName { get; set; }

        public string BENO { get; set; }

        public string BENOGroup { get; set; }

        public long BillID { get; set; }

        public string BillNO { get; set; }

        public string BillType { get; set; }

        public string Cur { get; set; }

        public DateTime Date { get; set; }

        public short DC { get; set; }

        public string Desc { get; set; }

        public long IDAB { get; set; }

        public decimal Rate { get; set; }
    }
}
