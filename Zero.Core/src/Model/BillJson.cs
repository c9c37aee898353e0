namespace Zero.Core.Model
{
    public class BillJson
    {
        public decimal CurTotal { get; set; }

        public int EntryCount { get; set; }

        public decimal EntryDiscount { get; set; }

        public decimal EntryDisTotal { get; set; }

        public long EntryID { get; set; }

        public decimal EntryTotal { get; set; }

        public decimal GST { get; set; }

        public decimal GSTTotal { get; set; }

        public int InvCount { get; set; }

        public decimal Rate { get; set; }

        public decimal Total { get; set; }
    }
}
