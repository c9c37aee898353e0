using System;

namespace Zero.Core.Model
{
    public class MonthlyReportEntry
    {
        public decimal Amount { get; set; }

        public long BEID { get; set; }

        public long BillID { get; set; }

        public string BillNO { get; set; }

        public int Credit { get; set; }

        public string CustomerPONO { get; set; }

        public DateTime Date { get; set; }

        public string DeliveryNoteNO { get; set; }

        public string Desc { get; set; }

        public int IsBalance { get; set; }

        public decimal PayAmount { get; set; }

        public string Salesman { get; set; }
    }
}
