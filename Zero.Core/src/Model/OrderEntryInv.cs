namespace Zero.Core.Model
{
    public class OrderEntryInv
    {
        public long AccountEntryID { get; set; }

        public decimal Amount { get; set; }

        public decimal CurAmount { get; set; }

        public long DBAccountEntryID { get; set; }

        public string Desc { get; set; }

        public decimal DisAmount { get; set; }

        public decimal Discount { get; set; }

        public long EntryID { get; set; }

        public long IDInv { get; set; }

        public long IDLocation { get; set; }

        public long IDOrderEntryInv { get; set; }

        public int Inout { get; set; }

        public string InvImage { get; set; }

        public string InvName { get; set; }

        public string InvNO { get; set; }

        public string Location { get; set; }

        public string NoOrder { get; set; }

        public string OrderType { get; set; }

        public decimal Price { get; set; }

        public decimal Qty { get; set; }

        public decimal Tax { get; set; }

        public decimal TaxRate { get; set; }

        public long ExtBaseSrcEntryID { get; set; }
    }
}
