using System;

namespace Zero.Core.Model
{
    public class OrderEntryAccount
    {
        public string AcctName { get; set; }

        public decimal Amount { get; set; }

        public string Cur { get; set; }

        public decimal CurAmount { get; set; }

        public DateTime Date { get; set; }

        public long DBEntryID { get; set; }

        public short DC { get; set; }

        public string Desc { get; set; }

        public decimal DisAmount { get; set; }

        public decimal Discount { get; set; }

        public long EntryID { get; set; }

        public int EntryType { get; set; }

        public long IDAB { get; set; }

        public long IDAcct { get; set; }

        public long IDOrder { get; set; }

        public long IDOrderEntryAccount { get; set; }

        public string NoNature { get; set; }

        public string NoOrder { get; set; }

        public string OrderType { get; set; }

        public decimal Rate { get; set; }
    }
}
