namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TOrderLineA (key FIDLine, store-generated)
    /// </summary>
    public class TOrderLineA
    {
        public long FIDLine { get; set; }

        public long FIDAB { get; set; }

        public decimal FAmount { get; set; }

        public string FDesc { get; set; }

        public decimal FDisc { get; set; }

        public long FIDOrder { get; set; }

        public long FItemID { get; set; }

        public decimal FQty { get; set; }

        public int FSeq { get; set; }

        public decimal FUPrice { get; set; }
    }
}
