using System;

namespace Zero.Core.Model
{
    public class BEReportEntry
    {
        public string AccountName { get; set; }

        public string AccountNo { get; set; }

        public long AcctID { get; set; }

        public decimal Amount { get; set; }

        public long BEID { get; set; }

        public string BEName { get; set; }

        public string BENO { get; set; }

        public string BENOGroup { get; set; }

        public long BillID { get; set; }

        public string BillNO { get; set; }

        public string Cur { get; set; }

        public DateTime Date { get; set; }

        public long IDAB { get; set; }

        public decimal Percent { get; set; }

        public decimal Rate { get; set; }

        public decimal TaxRate { get; set; }
    }
}
