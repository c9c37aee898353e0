namespace Zero.Core.Model
{
    public class OrderLineA
    {
        public long IDAB { get; set; }

        public long IDOrder { get; set; }

        public long IDLine { get; set; }

        public long ItemID { get; set; }

        public decimal Qty { get; set; }

        public decimal UPrice { get; set; }

        public decimal Amount { get; set; }

        public decimal Disc { get; set; }

        public string Desc { get; set; }

        public int Seq { get; set; }
    }
}
